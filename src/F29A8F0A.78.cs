public partial class F29A8F0A {
    private void I589B73F() {
        // First fetched value becomes the target, second the operand.
        F29A8F0A.PEAA23A2 target = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 operand = KB89A51C.AE0693AA();
        target.HCA004A9(operand);
        // A third value is fetched and discarded.
        KB89A51C.AE0693AA();
    }
}
