public partial class F29A8F0A
{
	/// <summary>
	/// Stack effect: three values become their combined result, then slot values are pushed,
	/// folded, stored and pushed again.
	/// </summary>
	private void F03ABB90()
	{
		short index;
		byte count;
		F29A8F0A.PEAA23A2 value;
		F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
		// The top is popped first and the value beneath second; ~a | ~b equals ~(a & b), so this
		// is NAND.
		long left = ~this.KB89A51C.AE0693AA().I70C8989();
		long right = ~top.I70C8989();
		F29A8F0A.PEAA23A2 combined = new F29A8F0A.G430389D(left | right);
		left = ~this.KB89A51C.AE0693AA().I70C8989();
		// ~a & ~b equals ~(a | b): the third value NORed with the NAND result.
		right = ~combined.I70C8989();
		this.KB89A51C.H80E5739(new F29A8F0A.G430389D(left & right));
		count = this.AD004B06.P125C2B0();
		// A do-while with a byte count runs at least once, and a count of 0 wraps to 255
		// iterations.
		do
		{
			index = this.AD004B06.F31E7C28();
			value = this.KB89A51C.HD0F6727(index);
			this.KB89A51C.H80E5739(value.J12218AC());
			count--;
		}
		while (count != 0);
		count = this.AD004B06.P125C2B0();
		do
		{
			top = this.KB89A51C.AE0693AA();
			right = ~this.KB89A51C.AE0693AA().I70C8989();
			left = ~top.I70C8989();
			this.KB89A51C.H80E5739(new F29A8F0A.G430389D(right & left));
			count--;
		}
		while (count != 0);
		index = this.AD004B06.F31E7C28();
		value = this.KB89A51C.AE0693AA();
		this.KB89A51C.L89DBB34(index, value);
		// This pop is discarded.
		this.KB89A51C.AE0693AA();
		index = this.AD004B06.F31E7C28();
		value = this.KB89A51C.AE0693AA();
		this.KB89A51C.L89DBB34(index, value);
		count = this.AD004B06.P125C2B0();
		do
		{
			index = this.AD004B06.F31E7C28();
			value = this.KB89A51C.HD0F6727(index);
			this.KB89A51C.H80E5739(value.J12218AC());
			count--;
		}
		while (count != 0);
		top = this.KB89A51C.AE0693AA();
		left = ~this.KB89A51C.AE0693AA().I70C8989();
		right = ~top.I70C8989();
		this.KB89A51C.H80E5739(new F29A8F0A.G430389D(left & right));
		index = this.AD004B06.F31E7C28();
		value = this.KB89A51C.HD0F6727(index);
		this.KB89A51C.H80E5739(value.J12218AC());
		index = this.AD004B06.F31E7C28();
		value = this.KB89A51C.HD0F6727(index);
		this.KB89A51C.H80E5739(value.J12218AC());
	}

	private void D934B011()
	{
		F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
		// Adds three popped ints in unchecked arithmetic, so overflow wraps; 1, 2 and 3 give 6.
		int versionString = this.KB89A51C.AE0693AA().IBBB3532();
		int versionString2 = top.IBBB3532();
		F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(versionString + versionString2);
		versionString = this.KB89A51C.AE0693AA().IBBB3532();
		versionString2 = sum.IBBB3532();
		this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(versionString + versionString2));
	}

	private void P42D2D38()
	{
		byte count = this.AD004B06.K117B20B();
		do
		{
			short index = this.AD004B06.D9859B23();
			F29A8F0A.PEAA23A2 value = this.KB89A51C.HD0F6727(index);
			this.KB89A51C.H80E5739(value.J12218AC());
			count--;
		}
		while (count != 0);
		F29A8F0A.PEAA23A2 r = this.KB89A51C.AE0693AA();
		long l = ~this.KB89A51C.AE0693AA().I70C8989();
		long l2 = ~r.I70C8989();
		// NAND of the two topmost values.
		this.KB89A51C.H80E5739(new F29A8F0A.G430389D(l | l2));
	}
}
