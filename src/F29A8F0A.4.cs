public partial class F29A8F0A {

	/// <summary>
	/// Each step below uses De Morgan: ~a | ~b equals ~(a &amp; b), and ~a &amp; ~b equals ~(a |
	/// b), so NAND and NOR are built only from complements.
	/// </summary>
	private void RunBitwiseLocalSequence()
	{
		byte one = 1;

		F29A8F0A.PEAA23A2 constant = new F29A8F0A.LFA9FE92(one);
		int left = ~KB89A51C.AE0693AA().IBBB3532();
		int right = ~constant.IBBB3532();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));

		F29A8F0A.PEAA23A2 copy = KB89A51C.HD0F6727(-1).J12218AC();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~copy.IBBB3532();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

		copy = KB89A51C.HD0F6727(-1).J12218AC();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~copy.IBBB3532();
		F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(left | right);
		F29A8F0A.PEAA23A2 increment = new F29A8F0A.LFA9FE92(one);
		// Adding one to ~(a & b) is two's-complement negation, so this pushes -(a & b); for a & b
		// = 5 it pushes -5.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(combined.IBBB3532() + increment.IBBB3532()));

		KB89A51C.H80E5739(KB89A51C.HD0F6727(-1).J12218AC());

		int operand = AD004B06.I0B3001D();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(operand));

		short index = AD004B06.K42FE93E();
		copy = KB89A51C.HD0F6727(index).J12218AC();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~copy.IBBB3532();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
	}

	private void RunShiftAndLocalSequence()
	{
		F29A8F0A.PEAA23A2 shift = KB89A51C.AE0693AA();
		uint value = KB89A51C.AE0693AA().C52F8EA1();
		int count = shift.IBBB3532();
		// The unsigned value shifts in zeros from the left, and C# masks the count to its low five
		// bits, so a count of 33 shifts by 1.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)(value >> count)));

		byte one = 1;
		KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(one));

		short index = AD004B06.I781F008();
		F29A8F0A.PEAA23A2 copy = KB89A51C.HD0F6727(index).J12218AC();
		int left = ~KB89A51C.AE0693AA().IBBB3532();
		int right = ~copy.IBBB3532();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

		KB89A51C.H80E5739(KB89A51C.HD0F6727(-2).J12218AC());
		KB89A51C.H80E5739(KB89A51C.HD0F6727(-1).J12218AC());
	}

	private void CompareNativeIntegers()
	{
		// The right operand is popped first, so the pop order must stay as is.
		F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
		F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();

		// A width of 4 compares as 32-bit values; any other width reads 64-bit values.
		bool narrow = F29A8F0A.PEAA23A2.H3B3322F == 4;
		long firstValue = narrow ? first.IBBB3532() : first.I70C8989();
		long secondValue = narrow ? second.IBBB3532() : second.I70C8989();

		int result = 0;
		if (firstValue == secondValue) {
			result = -2046213245;
		}
		else if (firstValue < secondValue) {
			result = -1894017148;
		}
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(result));
	}
}
