
public partial class F29A8F0A
{
    private void PushSignedByteOperand()
    {
        byte operand = AD004B06.I0B8C49A();
        // Casting to sbyte reinterprets the byte as signed, so 255 becomes -1.
        KB89A51C.H80E5739(new F29A8F0A.IB9D9A21((sbyte)operand));
    }
}
