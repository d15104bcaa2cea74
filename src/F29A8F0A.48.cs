/*
 * Fetches two PEAA23A2 values from KB89A51C, wraps them in a G22973B1 and passes that back to
 * KB89A51C.
 */
using System.Runtime.CompilerServices;
public partial class F29A8F0A
{
	private void G6BA2C22()
	{
		PEAA23A2 hashCode = KB89A51C.AE0693AA();
		PEAA23A2 hashCode2 = KB89A51C.AE0693AA();
		KB89A51C.H80E5739(new G22973B1(hashCode.O49ED917(), hashCode2));
	}
}
