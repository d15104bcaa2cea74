public partial class F29A8F0A
{
    private void PushByteOperand()
    {
        // Takes the byte value from AD004B06.I0B8C49A.
        byte value = AD004B06.I0B8C49A();
        // Wraps the byte in LFA9FE92 and passes it to KB89A51C.H80E5739.
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(value));
    }
}
