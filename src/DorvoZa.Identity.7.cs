public partial class F29A8F0A {
    private void CombineTopTwo() {
        // The first value taken becomes the right operand, keeping operand order for NC94FB8E.
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 left = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(F29A8F0A.BF3E65B1.NC94FB8E(left, right));
    }
}
