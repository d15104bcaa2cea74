public partial class F29A8F0A {
    private void J725F518() {
        int operand = AD004B06.E49F0394();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(operand)));
        short index = AD004B06.J72AFA1E();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
        F29A8F0A.PEAA23A2 copy = local.J12218AC();
        operand = AD004B06.E49F0394();
        F29A8F0A.PEAA23A2 constant = new F29A8F0A.D6292AA6(I6BBFA37(operand));
        F29A8F0A.PEAA23A2 pair = new F29A8F0A.G22973B1(constant.O49ED917(), copy);
        F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
        pair.HCA004A9(popped);
        // The popped value is discarded.
        KB89A51C.AE0693AA();
        // This local slot is fixed at 6, not read from the operands.
        index = 6;
        local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
        operand = AD004B06.E49F0394();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(operand)));
        index = AD004B06.J72AFA1E();
        F29A8F0A.PEAA23A2 last = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(last.J12218AC());
    }
    private void L88CD9B3() {
        short index = AD004B06.IA839A2A();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
        F29A8F0A.PEAA23A2 copy = local.J12218AC();
        // ~a | ~b equals ~(a & b), so this pushes the NAND of the popped value and the local's
        // copy. For 6 and 3 it gives ~2, which is -3.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
        int constant = AD004B06.H789B4B9();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(constant));
        index = AD004B06.IA839A2A();
        local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
    }
}
