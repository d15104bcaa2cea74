public partial class F29A8F0A {
    private void DE2D259F() {
        F29A8F0A.PEAA23A2 left;
        // The value popped first becomes the right operand, so operand order matches push order.
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        uint seed = 3679634830u;
        if (909331368u / (uint)~(ushort)(1243440006u - seed << 13) < (uint)(-(-1299222009 % (int)seed))) {
            left = KB89A51C.AE0693AA();
            // Left and right go into the combiner in stack order and the result is pushed back.
            KB89A51C.H80E5739(F29A8F0A.BF3E65B1.H7A2A99A(left, right));
        }
    }
}
