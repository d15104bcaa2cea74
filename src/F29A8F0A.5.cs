/*
 * Takes a value from KB89A51C, reads two operands from AD004B06 and stores three results in
 * KB89A51C slots 9, 10 and 11, in that order.
 */
using System;

public partial class F29A8F0A
{
	private void B11C6192()
	{
		PEAA23A2 popped = KB89A51C.AE0693AA();
		KB89A51C.L89DBB34(9, popped);
		int operand = AD004B06.D7B97530();
		PEAA23A2 resolved = new D6292AA6(I6BBFA37(operand));
		KB89A51C.L89DBB34(10, resolved);
		PEAA23A2 loaded = KB89A51C.HD0F6727(-1);
		PEAA23A2 inner = loaded.J12218AC();
		byte flag = 1;
		PEAA23A2 flagValue = new LFA9FE92(flag);
		PEAA23A2 combined = new F02C610C(inner.O49ED917(), flagValue.IBBB3532());
		PEAA23A2 source = combined.AC13D431();
		operand = AD004B06.D7B97530();
		PEAA23A2 target = new D6292AA6(I6BBFA37(operand));
		// The cast requires that target's O49ED917 result is a Type; source is converted to that
		// type.
		PEAA23A2 converted = source.A681AA88((Type)target.O49ED917());
		KB89A51C.L89DBB34(11, converted);
	}
}
