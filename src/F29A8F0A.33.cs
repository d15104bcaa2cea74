public partial class F29A8F0A
{
    /// <summary>
    /// Wraps the byte from GE12518A in an LFA9FE92 and passes it to H80E5739.
    /// </summary>
    private void LoadByteOperand()
    {
        byte operand = AD004B06.GE12518A();
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));
    }
}
