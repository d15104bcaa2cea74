/*
 * Reads a 64-bit integer and passes it on reinterpreted as a double.
 */
using System;

public partial class F29A8F0A
{
    private void M630F03D()
    {
        long bits = AD004B06.K81FF8B6();

        // Bits are reused unchanged, not converted numerically: 0x3FF0000000000000 yields 1.0.
        KB89A51C.H80E5739(new B00EB423(BitConverter.Int64BitsToDouble(bits)));
    }
}
