public partial class F29A8F0A
{
	private void K1A71019()
	{
		PEAA23A2 top = KB89A51C.AE0693AA();
		// The deeper operand is popped second, so both operands are inverted before combining. ~a
		// | ~b equals ~(a & b), so this is a NAND of the two popped values.
		int first = ~KB89A51C.AE0693AA().IBBB3532();
		int second = ~top.IBBB3532();
		PEAA23A2 combined = new BF3E65B1(first | second);
		// The NAND result is written to slot -2 instead of being pushed. The value popped next is
		// discarded.
		KB89A51C.L89DBB34(-2, combined);
		KB89A51C.AE0693AA();
		short slot = AD004B06.D9859B23();
		PEAA23A2 local = KB89A51C.HD0F6727(slot);
		// J12218AC gives a separate value, so later changes to the slot do not affect this
		// operand.
		combined = local.J12218AC();
		first = ~KB89A51C.AE0693AA().IBBB3532();
		second = ~combined.IBBB3532();
		// ~a & ~b equals ~(a | b), so this pushes the NOR of the popped value and the slot copy.
		KB89A51C.H80E5739(new BF3E65B1(first & second));
		byte count = AD004B06.K117B20B();
		// The count is checked only after the body runs, so a count of 0 wraps to 255 and the body
		// runs 256 times.
		do
		{
			slot = AD004B06.D9859B23();
			local = KB89A51C.HD0F6727(slot);
			KB89A51C.H80E5739(local.J12218AC());
			count--;
		}
		while (count != 0);
		count = AD004B06.K117B20B();
		do
		{
			top = KB89A51C.AE0693AA();
			first = ~KB89A51C.AE0693AA().IBBB3532();
			second = ~top.IBBB3532();
			KB89A51C.H80E5739(new BF3E65B1(first & second));
			count--;
		}
		while (count != 0);
		count = AD004B06.K117B20B();
		do
		{
			slot = AD004B06.D9859B23();
			local = KB89A51C.AE0693AA();
			KB89A51C.L89DBB34(slot, local);
			count--;
		}
		while (count != 0);
		count = AD004B06.K117B20B();
		do
		{
			slot = AD004B06.D9859B23();
			local = KB89A51C.HD0F6727(slot);
			KB89A51C.H80E5739(local.J12218AC());
			count--;
		}
		while (count != 0);
		top = KB89A51C.AE0693AA();
		second = ~KB89A51C.AE0693AA().IBBB3532();
		first = ~top.IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(second & first));
		count = AD004B06.K117B20B();
		do
		{
			slot = AD004B06.D9859B23();
			local = KB89A51C.HD0F6727(slot);
			KB89A51C.H80E5739(local.J12218AC());
			count--;
		}
		while (count != 0);
		top = KB89A51C.AE0693AA();
		second = ~KB89A51C.AE0693AA().IBBB3532();
		first = ~top.IBBB3532();
		combined = new BF3E65B1(second | first);
		first = ~KB89A51C.AE0693AA().IBBB3532();
		second = ~combined.IBBB3532();
		// combined is ~(a & b), so the pushed value is (a & b) & ~c, where c is the value popped
		// third.
		KB89A51C.H80E5739(new BF3E65B1(first & second));
		slot = AD004B06.D9859B23();
		local = KB89A51C.HD0F6727(slot);
		KB89A51C.H80E5739(local.J12218AC());
		local = KB89A51C.HD0F6727(-3);
		KB89A51C.H80E5739(local.J12218AC());
	}
	private void P006ECB7()
	{
		int value = AD004B06.O0096E95();
		KB89A51C.H80E5739(new BF3E65B1(value));
	}
	private void FF09B89A()
	{
		byte count = AD004B06.I0B8C49A();
		long first;
		long second;
		do
		{
			PEAA23A2 top = KB89A51C.AE0693AA();
			first = ~KB89A51C.AE0693AA().I70C8989();
			second = ~top.I70C8989();
			// This is a 64-bit NOR on the two popped values.
			KB89A51C.H80E5739(new G430389D(first & second));
			count--;
		}
		while (count != 0);
		short slot = AD004B06.G3B02E80();
		PEAA23A2 local = KB89A51C.HD0F6727(slot);
		KB89A51C.H80E5739(local.J12218AC());
		slot = AD004B06.G3B02E80();
		local = KB89A51C.HD0F6727(slot);
		PEAA23A2 copy = local.J12218AC();
		second = ~KB89A51C.AE0693AA().I70C8989();
		first = ~copy.I70C8989();
		KB89A51C.H80E5739(new G430389D(second & first));
	}
	private void I1190523()
	{
		PEAA23A2 right = KB89A51C.AE0693AA();
		PEAA23A2 left = KB89A51C.AE0693AA();
		KB89A51C.H80E5739(C79FCF88.N913C604(left, right));
	}
	private void BC081AA8()
	{
		int num = AD004B06.D7B97530();
		KB89A51C.H80E5739(new BF3E65B1(num));
		byte b = AD004B06.D82837BB();
		// The cast to sbyte makes operand bytes above 127 negative, for example 200 becomes -56.
		KB89A51C.H80E5739(new IB9D9A21((sbyte)b));
		num = AD004B06.D7B97530();
		KB89A51C.H80E5739(new D6292AA6(I6BBFA37(num)));
	}
}
