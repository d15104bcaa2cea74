public partial class F29A8F0A
{
    /// <summary>
    /// Truncates a double read through KB89A51C toward zero and passes the result back to KB89A51C
    /// with a range code.
    /// </summary>
    private void ConvertTopToInt64()
    {
        double value = default;
        ulong truncated;
        short seed = 273;
        // Always true for seed 273, because seed % seed is zero, so the read always runs.
        if ((uint)seed % ~((uint)seed % (uint)seed * 3944862390u) % 4264980753u != 0u)
        {
            value = KB89A51C.AE0693AA().H21D4982();
        }
        truncated = (ulong)(long)value;
        // NaN or a value outside the long range selects the first code.
        KB89A51C.H80E5739(new I8028D26(new G430389D((long)truncated), (int)(!(value > -9.223372036854778e+18) || !(value < 9.223372036854776e+18) ? (uint)(seed + -1987587193) : 621392802u % (uint)(-seed & 1085497110) + 3673574494u)));
    }
}
