#pragma warning disable
using System;

public partial class F29A8F0A
{
	private void PA9593BC()
	{
		PEAA23A2 first = KB89A51C.AE0693AA();
		// The two operands are popped before anything is pushed, so the first value popped becomes
		// the right-hand operand and the second becomes the left.
		int left = ~KB89A51C.AE0693AA().IBBB3532();
		int right = ~first.IBBB3532();
		// ~a & ~b equals ~(a | b), so this pushes the NOR of the two operands. For example, 5 and
		// 3 give ~7, which is -8.
		KB89A51C.H80E5739(new BF3E65B1(left & right));
		byte flag = 31;
		KB89A51C.H80E5739(new LFA9FE92(flag));
	}

	private void E82A253D()
	{
		PEAA23A2 source = KB89A51C.AE0693AA();
		PEAA23A2 converter = source.AC13D431();
		int token = AD004B06.NF36CCA6();
		PEAA23A2 typeValue = new D6292AA6(I6BBFA37(token));
		KB89A51C.H80E5739(converter.A681AA88((Type)typeValue.O49ED917()));

		byte count = AD004B06.P125C2B0();
		// This loop is do-while, so it runs at least once. A count of 0 wraps the byte to 255 on
		// the first decrement, so the body runs 256 times.
		do
		{
			short index = AD004B06.F31E7C28();
			PEAA23A2 local = KB89A51C.HD0F6727(index);
			KB89A51C.H80E5739(local.J12218AC());
		}
		while (--count != 0);

		PEAA23A2 argument = KB89A51C.AE0693AA();
		// The argument sits above the target on the stack, so it has to be popped first.
		PEAA23A2 target = KB89A51C.AE0693AA();
		PEAA23A2 result = new F02C610C(target.O49ED917(), argument.IBBB3532());
		PEAA23A2 assigned = KB89A51C.AE0693AA();
		result.HCA004A9(assigned);

		byte discardCount = AD004B06.P125C2B0();
		do
		{
			KB89A51C.AE0693AA();
		}
		while (--discardCount != 0);

		short lastIndex = AD004B06.F31E7C28();
		PEAA23A2 lastLocal = KB89A51C.HD0F6727(lastIndex);
		KB89A51C.H80E5739(lastLocal.J12218AC());
		byte code = AD004B06.P125C2B0();
		KB89A51C.H80E5739(new LFA9FE92(code));
	}

	private void O4B9C1A2()
	{
		short index = AD004B06.FA8BB421();
		PEAA23A2 value = KB89A51C.AE0693AA();
		KB89A51C.L89DBB34(index, value);
		byte raw = AD004B06.L4353F8E();
		// The cast to sbyte keeps the sign of the byte, so 0xFF becomes -1 rather than 255.
		KB89A51C.H80E5739(new IB9D9A21((sbyte)raw));
	}

	private void G8AB2289()
	{
		int value = AD004B06.MA8FE9B1();
		new BF3E65B1(value);
	}

	private void E523B087()
	{
		short scratch = -1;

		PEAA23A2 first = KB89A51C.AE0693AA();
		int left = ~KB89A51C.AE0693AA().IBBB3532();
		int right = ~first.IBBB3532();
		// ~a | ~b equals ~(a & b), which makes this the NAND of the two operands.
		PEAA23A2 combined = new BF3E65B1(left | right);

		right = ~KB89A51C.AE0693AA().IBBB3532();
		left = ~combined.IBBB3532();
		// ~combined gives back a & b, so the value stored here is a & b & ~c.
		PEAA23A2 temporary = new BF3E65B1(right & left);
		// Slot -1 is used as a scratch slot, and it is read back further down.
		KB89A51C.L89DBB34(scratch, temporary);

		short index = AD004B06.K42FE93E();
		PEAA23A2 loaded = KB89A51C.HD0F6727(index);
		combined = loaded.J12218AC();

		right = ~KB89A51C.AE0693AA().IBBB3532();
		left = ~combined.IBBB3532();
		PEAA23A2 masked = new BF3E65B1(right & left);
		byte increment = 1;
		PEAA23A2 step = new LFA9FE92(increment);
		KB89A51C.H80E5739(new BF3E65B1(masked.IBBB3532() + step.IBBB3532()));

		loaded = KB89A51C.HD0F6727(scratch);
		KB89A51C.H80E5739(loaded.J12218AC());

		int number = AD004B06.I0B3001D();
		KB89A51C.H80E5739(new BF3E65B1(number));

		index = AD004B06.K42FE93E();
		loaded = KB89A51C.HD0F6727(index);
		PEAA23A2 copy = loaded.J12218AC();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~copy.IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(left | right));

		byte count = AD004B06.K6333086();
		// The same wrap applies here: a count of 0 gives 256 loads.
		do
		{
			index = AD004B06.K42FE93E();
			loaded = KB89A51C.HD0F6727(index);
			KB89A51C.H80E5739(loaded.J12218AC());
		}
		while (--count != 0);

		first = KB89A51C.AE0693AA();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~first.IBBB3532();
		combined = new BF3E65B1(left & right);

		right = ~KB89A51C.AE0693AA().IBBB3532();
		left = ~combined.IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(right & left));
	}
}
