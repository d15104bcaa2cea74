public partial class F29A8F0A
{
    /// <summary>Slot index used to hand a value from one handler to another.</summary>
    private const short ScratchSlot = -1;

    /// <summary>
    /// Repeats a NAND-and-load step a counted number of times. It then negates the OR of the top two
    /// values, loads another slot and pushes the NAND of an immediate with the scratch slot.
    /// </summary>
    private void ND08270A()
    {
        byte count = AD004B06.K6333086();
        // With a do-while, a count of zero still runs the body once, and the byte then wraps to
        // 255, so the step runs 256 times in total.
        do
        {
            PEAA23A2 right = KB89A51C.AE0693AA();
            // ~a | ~b equals ~(a & b), a NAND. The first value popped is the right operand.
            int left = ~KB89A51C.AE0693AA().IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left | ~right.IBBB3532()));

            short index = AD004B06.K42FE93E();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());

            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        int second = ~KB89A51C.AE0693AA().IBBB3532();
        // ~a & ~b equals ~(a | b), a NOR. Adding one negates a | b in two's complement, e.g. a | b
        // = 5 gives ~5 = -6, and -6 + 1 = -5.
        PEAA23A2 nor = new BF3E65B1(second & ~top.IBBB3532());
        PEAA23A2 one = new LFA9FE92(1);
        KB89A51C.H80E5739(new BF3E65B1(nor.IBBB3532() + one.IBBB3532()));

        short nextIndex = AD004B06.K42FE93E();
        PEAA23A2 loaded = KB89A51C.HD0F6727(nextIndex);
        KB89A51C.H80E5739(loaded.J12218AC());

        int immediate = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new BF3E65B1(immediate));

        // The scratch slot is read before the pop, so the value left by the other handler is used.
        PEAA23A2 scratch = KB89A51C.HD0F6727(ScratchSlot).J12218AC();
        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(popped | ~scratch.IBBB3532()));
    }

    /// <summary>
    /// Adds a third value to the NAND of the top two and pushes a NOR with a loaded slot. It then keeps
    /// the sign bit of a NOR with a slot plus immediate in the scratch slot and pushes another slot.
    /// </summary>
    private void B0283028()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        PEAA23A2 nand = new BF3E65B1(left | ~first.IBBB3532());

        // This is popped after the NAND pair, so it is the third value from the top.
        int third = KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(third + nand.IBBB3532()));

        short index = AD004B06.D5A301AF();
        PEAA23A2 copy = KB89A51C.HD0F6727(index).J12218AC();
        int top = ~KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top & ~copy.IBBB3532()));

        index = AD004B06.D5A301AF();
        PEAA23A2 operand = KB89A51C.HD0F6727(index).J12218AC();
        PEAA23A2 immediate = new BF3E65B1(AD004B06.H02728A5());
        PEAA23A2 sum = new BF3E65B1(operand.IBBB3532() + immediate.IBBB3532());

        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        PEAA23A2 nor = new BF3E65B1(popped & ~sum.IBBB3532());
        PEAA23A2 shift = new LFA9FE92(31);
        uint bits = nor.C52F8EA1();
        // The unsigned shift by 31 leaves only the sign bit, always 0 or 1 and never -1. For
        // example, a NOR of -8 yields 1.
        PEAA23A2 sign = new BF3E65B1((int)bits >>> shift.IBBB3532());
        KB89A51C.L89DBB34(ScratchSlot, sign);

        index = AD004B06.D5A301AF();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
    }

    /// <summary>Discards the top value and pushes the byte 31.</summary>
    private void DA364E9D()
    {
        KB89A51C.AE0693AA();
        KB89A51C.H80E5739(new LFA9FE92(31));
    }
}
