/*
 * Reads a 64-bit integer, reinterprets its bits as a double, then passes it on wrapped in a
 * B00EB423.
 */
using System;

public partial class F29A8F0A
{
    private void PushDoubleConstant()
    {
        long bits = AD004B06.G1178585();
        // The bits are reinterpreted, not converted numerically: 0x3FF0000000000000 gives 1.0.
        KB89A51C.H80E5739(new B00EB423(BitConverter.Int64BitsToDouble(bits)));
    }
}
