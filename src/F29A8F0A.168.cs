public partial class F29A8F0A {
    /// <summary>
    /// Reads a double from KB89A51C, truncates it toward zero to a 64-bit integer, and passes it
    /// with a range status to KB89A51C.H80E5739.
    /// </summary>
    private void B797BB32() {
        double top;
        ulong truncated;
        ushort zero;
        top = KB89A51C.AE0693AA().H21D4982();
        truncated = (ulong)(long)top;
        zero = 0;
        // The status is 0 for in-range values, since zero / ~zero is 0; NaN or values outside
        // long's range get the XOR constant instead.
        KB89A51C.H80E5739(
            new F29A8F0A.I8028D26(
                new F29A8F0A.G430389D(
                    (long)truncated
                ),
                !(top > -9.223372036854778e+18) || !(top < 9.223372036854776e+18) ? -24 ^ zero ^ -305653299 : (sbyte)((1503781948 + -zero) * (int)(zero / (uint)~zero))
            )
        );
    }
}
