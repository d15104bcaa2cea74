// F29A8F0A.cs

public partial class F29A8F0A
{
    /// <summary>
    /// Reads a byte then an int from AD004B06, passing each, wrapped in its nested type, to
    /// KB89A51C.H80E5739 in that order.
    /// </summary>
    private void HFAA3236()
    {
        byte byteOperand = AD004B06.D82837BB();
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(byteOperand));
        int intOperand = AD004B06.D7B97530();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(intOperand));
    }
}
