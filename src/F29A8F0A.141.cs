/*
 * Takes two values from KB89A51C, combines them with C79FCF88.MFB1933F, and passes the result to
 * KB89A51C.H80E5739.
 */
#pragma warning disable IDE0059, CS1690
public partial class F29A8F0A {
	private void N50BC1AD() {
		// The first value fetched becomes the right operand, so swapping these two lines swaps the
		// operands.
		F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
		F29A8F0A.PEAA23A2 left = KB89A51C.AE0693AA();
		KB89A51C.H80E5739(F29A8F0A.C79FCF88.MFB1933F(left, right));
	}
}
#pragma warning restore IDE0059, CS1690
