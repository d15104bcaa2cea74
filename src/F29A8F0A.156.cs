public partial class F29A8F0A
{
    private void OF1E3E02()
    {
        KB89A51C.AE0693AA();
        short num2 = -11950;
        // The byte argument is always 0, because the comparison yields 1 and 1 >>> 22 is 0.
        KB89A51C.H80E5739(new LFA9FE92((byte)((((num2 | -1531686473) < 1897062035 ? 1 : 0) >>> 22) % (-2004345983 / num2 & num2))));
    }
}
