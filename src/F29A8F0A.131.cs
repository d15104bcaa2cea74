public partial class F29A8F0A
{
	private void N98690BC()
	{
		byte count = AD004B06.I0B8C49A();
		// Because the body runs before the test, a count of zero wraps to 255 under default
		// unchecked byte arithmetic and the loop runs 256 times; a count of 1 runs once.
		do
		{
			F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
			long left = ~KB89A51C.AE0693AA().I70C8989();
			long right = ~top.I70C8989();
			// ANDing both complements gives the complement of the OR, so 0b1100 and 0b1010 yield
			// ~0b1110.
			KB89A51C.H80E5739(new F29A8F0A.G430389D(left & right));
		}
		while (--count != 0);

		count = AD004B06.I0B8C49A();
		do
		{
			short target = AD004B06.G3B02E80();
			F29A8F0A.PEAA23A2 stored = KB89A51C.AE0693AA();
			// Each pass reads its own short target before taking the next value.
			KB89A51C.L89DBB34(target, stored);
		}
		while (--count != 0);

		F29A8F0A.PEAA23A2 minusOne = new F29A8F0A.IB9D9A21((sbyte)-1);
		int first = KB89A51C.AE0693AA().IBBB3532();
		int second = minusOne.IBBB3532();
		// The int is summed with one built from -1.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first + second));

		short slot = -1;
		F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(slot);
		F29A8F0A.PEAA23A2 loaded = local.J12218AC();
		int constant = AD004B06.O0096E95();
		F29A8F0A.PEAA23A2 operand = new F29A8F0A.BF3E65B1(constant);
		first = ~loaded.IBBB3532();
		second = ~operand.IBBB3532();
		// ~a | ~b is the complement of a AND b, here of local slot -1 and a constant.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first | second));

		slot = AD004B06.G3B02E80();
		local = KB89A51C.HD0F6727(slot);
		loaded = local.J12218AC();
		first = ~KB89A51C.AE0693AA().IBBB3532();
		second = ~loaded.IBBB3532();
		// The same NOR as the first loop, on ints.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first & second));

		constant = AD004B06.O0096E95();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(constant));

		count = AD004B06.I0B8C49A();
		do
		{
			short source = AD004B06.G3B02E80();
			F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(source);
			KB89A51C.H80E5739(value.J12218AC());
		}
		while (--count != 0);

		F29A8F0A.PEAA23A2 upper = KB89A51C.AE0693AA();
		second = ~KB89A51C.AE0693AA().IBBB3532();
		first = ~upper.IBBB3532();
		// NAND is symmetric, so operand order does not change the result.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(second | first));

		slot = -1;
		local = KB89A51C.HD0F6727(slot);
		KB89A51C.H80E5739(local.J12218AC());
	}
}
