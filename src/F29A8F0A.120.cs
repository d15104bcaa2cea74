public partial class F29A8F0A
{
    private unsafe void LoadSingleConstant()
    {
        int a = AD004B06.E49F0394();
        // Reinterprets the int's raw 32 bits as a float, without numeric conversion.
        KB89A51C.H80E5739(new F29A8F0A.A9A4A8B4(*(float*)(&a)));
    }
}
