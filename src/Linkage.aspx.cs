public partial class F29A8F0A {

    private void B138EA87() {
        short index = 7;
        F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
        byte operand = AD004B06.GD885A96();
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));

        byte count = AD004B06.GD885A96();
        // This is a do-while, so the body always runs at least once. A count byte of 0 wraps to
        // 255 after the first pass, which gives 256 loads.
        do {
            index = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        // The first pop is the right-hand operand, so the pop order must stay as it is.
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int rightBits = ~right.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & rightBits));

        count = AD004B06.GD885A96();
        do {
            index = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        right = KB89A51C.AE0693AA();
        left = KB89A51C.AE0693AA().IBBB3532();
        rightBits = right.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + rightBits));

        count = AD004B06.GD885A96();
        do {
            index = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        right = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        rightBits = ~right.IBBB3532();
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(left & rightBits);
        F29A8F0A.PEAA23A2 shiftAmount = new F29A8F0A.LFA9FE92((byte)31);
        uint bits = combined.C52F8EA1();
        int shift = shiftAmount.IBBB3532();
        // ~a & ~b is NOR, so the result's top bit is set only when both operands are non-negative.
        // A logical shift by 31 leaves just that bit, so 0 or 1 is stored.
        F29A8F0A.PEAA23A2 shifted = new F29A8F0A.BF3E65B1((int)bits >>> (shift & 31));
        index = -4;
        KB89A51C.L89DBB34(index, shifted);

        count = AD004B06.GD885A96();
        do {
            index = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        right = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        rightBits = ~right.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & rightBits));

        index = AD004B06.D5A301AF();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void M0A02811() {
        double number = KB89A51C.AE0693AA().H21D4982();
        ulong converted = (ulong)number;
        // The negated comparisons also flag NaN. A value is in range only when it lies strictly
        // between -1 and 2^64. For example, -0.5 is in range and truncates to 0.
        bool outOfRange = !(number > -1d) || !(number < 1.8446744073709552E+19);
        KB89A51C.H80E5739(new F29A8F0A.I8028D26(new F29A8F0A.G430389D((long)converted), outOfRange));
    }
}
