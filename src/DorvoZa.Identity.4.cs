/*
 * Passes a byte from AD004B06 to KB89A51C, wrapped in LFA9FE92.
 */
#nullable disable
#pragma warning disable
public partial class F29A8F0A
{
	private void EC35A399()
	{
		short b = 0;
		// Always true: ~b is -1, x % -1 is 0, and ~0 is -1.
		if (~(-1114605677 % ~b) != 0)
		{
			byte a = AD004B06.P125C2B0();
			KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(a));
		}
	}
}
#pragma warning restore
