public partial class F29A8F0A
{
    private unsafe void J2121E94()
    {
        int rawBits = AD004B06.D7B97530();
        // Pointer cast reinterprets the int's bits as a float, without numeric conversion.
        KB89A51C.H80E5739(new F29A8F0A.A9A4A8B4(*(float*)(&rawBits)));
    }
}
