/*
 * Two handlers read operands from AD004B06 and values through KB89A51C, combine them and hand
 * results back to KB89A51C; FE082106 converts values to types taken from other values, while
 * O706172E builds results from addition, NOT, AND and OR on 32-bit integers.
 */
using System;

public partial class F29A8F0A
{
	private void FE082106()
	{
		PEAA23A2 typeSource = KB89A51C.AE0693AA();
		PEAA23A2 target = KB89A51C.AE0693AA();
		// The first value taken from KB89A51C supplies the Type, and the second one is converted
		// to it.
		PEAA23A2 converted = target.A681AA88((Type)typeSource.O49ED917());
		KB89A51C.L89DBB34(23, converted);

		short slot = AD004B06.F31E7C28();
		PEAA23A2 local = KB89A51C.HD0F6727(slot);
		PEAA23A2 localValue = local.J12218AC();
		PEAA23A2 firstSize = new LFA9FE92(2);
		PEAA23A2 pair = new F02C610C(localValue.O49ED917(), firstSize.IBBB3532());
		pair.AC13D431();

		int reference = AD004B06.NF36CCA6();
		PEAA23A2 wrapped = new D6292AA6(I6BBFA37(reference));
		PEAA23A2 result = pair.A681AA88((Type)wrapped.O49ED917());
		KB89A51C.L89DBB34(24, result);

		PEAA23A2 flags = KB89A51C.HD0F6727(-1);
		PEAA23A2 flagsValue = flags.J12218AC();
		PEAA23A2 secondSize = new LFA9FE92(3);
		PEAA23A2 combined = new F02C610C(flagsValue.O49ED917(), secondSize.IBBB3532());
		KB89A51C.H80E5739(combined.AC13D431());
	}

	private void O706172E()
	{
		int operand = AD004B06.MA8FE9B1();
		PEAA23A2 operandValue = new BF3E65B1(operand);
		int left = KB89A51C.AE0693AA().IBBB3532();
		int right = operandValue.IBBB3532();
		PEAA23A2 sum = new BF3E65B1(left + right);

		// The result is 1 only when both the taken value and the sum are non-negative; for
		// example, with a taken value of 2 and a sum of 8, ~2 & ~8 has bit 31 set, so the result
		// is 1.
		right = ~KB89A51C.AE0693AA().IBBB3532();
		left = ~sum.IBBB3532();
		PEAA23A2 masked = new BF3E65B1(right & left);

		PEAA23A2 shiftValue = new LFA9FE92(31);
		uint bits = masked.C52F8EA1();
		right = shiftValue.IBBB3532();
		// The >>> operator does a logical shift even on an int, so bit 31 becomes a plain 0 or 1
		// instead of being sign-extended.
		PEAA23A2 sign = new BF3E65B1((int)bits >>> (right & 31));

		byte rawByte = AD004B06.K117B20B();
		// The cast makes bytes 128–255 count as -128 to -1, so 0xFF adds -1.
		PEAA23A2 byteValue = new IB9D9A21((sbyte)rawByte);
		right = sign.IBBB3532();
		left = byteValue.IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(right + left));

		short slot = -1;
		PEAA23A2 local = KB89A51C.HD0F6727(slot);
		PEAA23A2 localValue = local.J12218AC();
		left = AD004B06.MA8FE9B1();
		PEAA23A2 immediate = new BF3E65B1(left);
		left = ~localValue.IBBB3532();
		right = ~immediate.IBBB3532();
		// ~a | ~b equals ~(a & b), the NAND of the local value and the immediate.
		KB89A51C.H80E5739(new BF3E65B1(left | right));

		slot = AD004B06.D9859B23();
		local = KB89A51C.HD0F6727(slot);
		localValue = local.J12218AC();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~localValue.IBBB3532();
		// ~a & ~b equals ~(a | b), the NOR of the taken value and the local value.
		KB89A51C.H80E5739(new BF3E65B1(left & right));
	}
}
