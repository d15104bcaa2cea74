public partial class F29A8F0A {
    private void HCA23606() {
        F29A8F0A.PEAA23A2 target = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
        target.HCA004A9(value);
        KB89A51C.AE0693AA();
        sbyte seed = 0;
        int operand = AD004B06.D7B97530();
        // With seed 0, the unsigned quotient is 3273547904 / 1842988114 = 1, which is nonzero, so
        // this branch always runs.
        if ((uint)(seed + -1021419392 | seed << 7) / (uint)((seed & seed) - (-1842988114 >>> seed)) != 0u) {
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(operand));
        }
        // operand is read again, so this call receives a fresh value rather than the one used
        // above.
        operand = AD004B06.D7B97530();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(operand)));
    }
}
