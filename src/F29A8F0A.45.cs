public partial class F29A8F0A
{
    private void PushInt16AsUInt16()
    {
        short value = AD004B06.G3B02E80();
        // Cast keeps the 16 bits, so -1 becomes 65535 when unchecked.
        KB89A51C.H80E5739(new P8ABD03C((ushort)value));
    }
}
