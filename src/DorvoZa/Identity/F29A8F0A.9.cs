public partial class F29A8F0A
{
    private void HandleNorChainAndAdd()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        byte count = AD004B06.MC8B1930();
        // The loop body runs before the test, so a count of 0 wraps the byte to 255 and runs 256
        // times.
        do
        {
            PEAA23A2 top = KB89A51C.AE0693AA();
            // ~a & ~b is the NOR of the two popped ints, and the result is pushed back for the
            // next pass.
            int left = ~KB89A51C.AE0693AA().IBBB3532();
            int right = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left & right));
        }
        while (--count != 0);

        // Both stores below use slot -1, so the sum overwrites the value stored first.
        index = -1;
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);

        PEAA23A2 addend = KB89A51C.AE0693AA();
        int second = KB89A51C.AE0693AA().IBBB3532();
        int first = addend.IBBB3532();
        value = new BF3E65B1(second + first);
        KB89A51C.L89DBB34(index, value);
    }

    private void HandleNandChainAndShift()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        short index = AD004B06.J72AFA1E();
        PEAA23A2 value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        byte count = AD004B06.GE12518A();
        do
        {
            top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            // ~a | ~b is the NAND of the two popped ints.
            KB89A51C.H80E5739(new BF3E65B1(left | right));
        }
        while (--count != 0);

        index = AD004B06.J72AFA1E();
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);

        // Pops and discards one value.
        KB89A51C.AE0693AA();

        PEAA23A2 shiftValue = new LFA9FE92((byte)31);
        uint bits = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftValue.IBBB3532();
        // An unsigned shift by 31 leaves only the sign bit, so the result is 1 for negative inputs
        // and 0 otherwise.
        KB89A51C.H80E5739(new BF3E65B1((int)bits >>> (shift & 31)));
    }
}
