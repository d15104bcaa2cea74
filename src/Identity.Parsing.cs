public partial class F29A8F0A
{
	/// <summary>
	/// Takes three values from KB89A51C through AE0693AA, adds the first two, and passes their
	/// bitwise NOR with the third, then a byte from AD004B06, to H80E5739.
	/// </summary>
	private void HD87FF85() {
		F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
		int left = KB89A51C.AE0693AA().IBBB3532();
		int right = top.IBBB3532();
		F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(left + right);
		int notNext = ~KB89A51C.AE0693AA().IBBB3532();
		int notSum = ~sum.IBBB3532();
		// Because ~a & ~b equals ~(a | b), a third value of 5 and a sum of 3 give ~7, which is -8.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(notNext & notSum));
		byte operand = AD004B06.GE12518A();
		KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));
	}
}
