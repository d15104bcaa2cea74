/*
 * Reads a 32-bit integer, reinterprets its bits as a float, and passes it on wrapped.
 */
using System;

public partial class F29A8F0A {
    private void PushFloatConstant() {
        int a;
        a = AD004B06.NA1F7235();
        // The bits are copied rather than converted numerically, so 1065353216 becomes 1.0f.
        KB89A51C.H80E5739(new F29A8F0A.A9A4A8B4(BitConverter.Int32BitsToSingle(a)));
    }
}
