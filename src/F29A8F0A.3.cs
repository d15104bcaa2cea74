public partial class F29A8F0A
{
	private void ExecuteCompareSequence()
	{
		int token = AD004B06.H02728A5();
		PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
		PEAA23A2 operand = KB89A51C.AE0693AA();
		PEAA23A2 converted = new G22973B1(resolved.O49ED917(), operand).AC13D431();
		object left = KB89A51C.AE0693AA().O49ED917();
		object right = converted.O49ED917();

		int flag = 0;
		// The check compares object references, not values, so two equal boxed numbers held in
		// separate objects count as different.
		if (left == right)
			flag = 891952399;
		else if (left == null)
			flag = 1032164389;

		uint flagBits = new BF3E65B1(flag).C52F8EA1();
		int shiftCount = new LFA9FE92(3).IBBB3532();
		// The `>>>` operator shifts in zeros even on a negative int, and `& 31` keeps the count
		// within 0 to 31.
		KB89A51C.H80E5739(new BF3E65B1((int)flagBits >>> (shiftCount & 31)));

		KB89A51C.H80E5739(new LFA9FE92(1));

		PEAA23A2 temp = KB89A51C.HD0F6727(-1).J12218AC();
		int invertedTop = ~KB89A51C.AE0693AA().IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(invertedTop | ~temp.IBBB3532()));

		byte count = AD004B06.GD885A96();
		// The do-while always runs at least once, so a count byte of 0 wraps to 255 and gives 256
		// copies.
		do
		{
			short index = AD004B06.D5A301AF();
			KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
		}
		while (--count != 0);

		PEAA23A2 top = KB89A51C.AE0693AA();
		int second = ~KB89A51C.AE0693AA().IBBB3532();
		// The expression ~a & ~b is NOR of the two popped values; line 44 applies NOR again with
		// the next value.
		PEAA23A2 nor = new BF3E65B1(second & ~top.IBBB3532());
		int next = ~KB89A51C.AE0693AA().IBBB3532();
		PEAA23A2 result = new BF3E65B1(next & ~nor.IBBB3532());

		short target = AD004B06.D5A301AF();
		KB89A51C.L89DBB34(target, result);
	}

	private void AddSignedByteOperand()
	{
		byte operand = AD004B06.D82837BB();
		// Casting to sbyte sign-extends, so an operand byte of 0xFF adds -1, not 255.
		PEAA23A2 constant = new IB9D9A21((sbyte)operand);
		int top = KB89A51C.AE0693AA().IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(top + constant.IBBB3532()));
	}

	private void ExecuteNorShiftAddSequence()
	{
		byte repeat = AD004B06.I0B8C49A();
		// As above, a repeat byte of 0 gives 256 passes.
		do
		{
			PEAA23A2 top = KB89A51C.AE0693AA();
			int second = ~KB89A51C.AE0693AA().IBBB3532();
			KB89A51C.H80E5739(new BF3E65B1(second & ~top.IBBB3532()));
		}
		while (--repeat != 0);

		KB89A51C.L89DBB34(-1, KB89A51C.AE0693AA());

		PEAA23A2 firstShift = new LFA9FE92(AD004B06.I0B8C49A());
		uint value = KB89A51C.AE0693AA().C52F8EA1();
		KB89A51C.H80E5739(new BF3E65B1((int)value >>> (firstShift.IBBB3532() & 31)));

		short index = AD004B06.G3B02E80();
		PEAA23A2 local = KB89A51C.HD0F6727(index).J12218AC();
		PEAA23A2 secondShift = new LFA9FE92(AD004B06.I0B8C49A());
		PEAA23A2 shiftedLocal = new BF3E65B1((int)local.C52F8EA1() >>> (secondShift.IBBB3532() & 31));

		int addend = KB89A51C.AE0693AA().IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(addend + shiftedLocal.IBBB3532()));

		KB89A51C.H80E5739(KB89A51C.HD0F6727(-2).J12218AC());
	}
}
