public partial class F29A8F0A {
    private void KFB5910B() {
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        int notNext = ~KB89A51C.AE0693AA().IBBB3532();
        int notTop = ~top.IBBB3532();
        // By De Morgan, ~a & ~b equals ~(a | b), the bitwise NOR of the two fetched values; for
        // example, 5 and 3 give ~7 = -8.
        F29A8F0A.PEAA23A2 nor = new F29A8F0A.BF3E65B1(notNext & notTop);
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = nor.IBBB3532();
        // The third value fetched is added to the NOR and passed to H80E5739; with 10 and -8 the
        // result is 2.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
    }
}
