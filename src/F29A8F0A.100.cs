public partial class F29A8F0A
{
	/// <summary>
	/// Replaces a value taken from KB89A51C with its AC13D431 result, then adds a BF3E65B1 built
	/// from AD004B06's integer.
	/// </summary>
	private void O102E407()
	{
		F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
		KB89A51C.H80E5739(value.AC13D431());
		int operand = AD004B06.NF36CCA6();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(operand));
	}
}
