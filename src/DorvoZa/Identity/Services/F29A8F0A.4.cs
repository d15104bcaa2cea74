
public partial class F29A8F0A
{
    /// <summary>
    /// Takes two values through AE0693AA and stores their NOR, computed as ~a &amp; ~b, in slot -1.
    /// With a = 12 and b = 10, the low four bits come out as 0001. The rest of the method pushes
    /// several results through H80E5739, and slot -1 is read back twice along the way.
    /// </summary>
    private void N7B8511F()
    {
        const short scratchSlot = -1;

        PEAA23A2 top = KB89A51C.AE0693AA();
        int below = ~KB89A51C.AE0693AA().IBBB3532();
        int topBits = ~top.IBBB3532();
        PEAA23A2 neither = new BF3E65B1(below & topBits);
        KB89A51C.L89DBB34(scratchSlot, neither);

        // Adding a sign-extended -1 reduces the next value taken through AE0693AA by one, so 5
        // becomes 4.
        PEAA23A2 minusOne = new IB9D9A21((sbyte)-1);
        int popped = KB89A51C.AE0693AA().IBBB3532();
        int offset = minusOne.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(popped + offset));

        PEAA23A2 scratch = KB89A51C.HD0F6727(scratchSlot);
        KB89A51C.H80E5739(scratch.J12218AC());

        int operand = AD004B06.MA8FE9B1();
        KB89A51C.H80E5739(new BF3E65B1(operand));

        short index = AD004B06.D9859B23();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        PEAA23A2 localCopy = local.J12218AC();
        // By De Morgan's law, ~a | ~b equals ~(a & b), which is NAND. With a = 6 and b = 3 the
        // result is ~2, which is -3.
        int next = ~KB89A51C.AE0693AA().IBBB3532();
        int localBits = ~localCopy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(next | localBits));

        index = AD004B06.D9859B23();
        local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());

        // The NOR stored at the start of the method is pushed again here, after the second local.
        scratch = KB89A51C.HD0F6727(scratchSlot);
        KB89A51C.H80E5739(scratch.J12218AC());
    }

    private void L48404A2()
    {
        const short secondScratchSlot = -2;

        PEAA23A2 top = KB89A51C.AE0693AA();
        int below = ~KB89A51C.AE0693AA().IBBB3532();
        int topBits = ~top.IBBB3532();
        // This is the same NOR as above, but it is pushed directly, followed by a constant 1, and
        // is not kept in a slot.
        KB89A51C.H80E5739(new BF3E65B1(below & topBits));
        KB89A51C.H80E5739(new LFA9FE92((byte)1));

        short index = AD004B06.D9859B23();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        PEAA23A2 localCopy = local.J12218AC();
        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        int localBits = ~localCopy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(popped & localBits));

        local = KB89A51C.HD0F6727(secondScratchSlot);
        KB89A51C.H80E5739(local.J12218AC());

        index = AD004B06.D9859B23();
        local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
    }

    private void E5B29936()
    {
        const short scratchSlot = -1;

        int operand = AD004B06.D7B97530();
        PEAA23A2 operandValue = new BF3E65B1(operand);
        int popped = KB89A51C.AE0693AA().IBBB3532();
        int operandBits = operandValue.IBBB3532();
        // Adds the next value taken through AE0693AA to the int operand read from D7B97530.
        PEAA23A2 sum = new BF3E65B1(popped + operandBits);

        int next = ~KB89A51C.AE0693AA().IBBB3532();
        int sumBits = ~sum.IBBB3532();
        PEAA23A2 neither = new BF3E65B1(next & sumBits);

        PEAA23A2 shiftMask = new LFA9FE92((byte)31);
        uint bits = neither.C52F8EA1();
        int mask = shiftMask.IBBB3532();
        // The mask is 31 & 31 = 31, so the unsigned shift keeps only the sign bit. The result is 1
        // when the NOR is negative, which happens only when both inputs have a clear sign bit. For
        // example, 3 and 5 give ~7 = -8, so 1 is pushed.
        KB89A51C.H80E5739(new BF3E65B1((int)bits >>> (mask & 31)));

        PEAA23A2 scratch = KB89A51C.HD0F6727(scratchSlot);
        PEAA23A2 scratchCopy = scratch.J12218AC();
        int topBits = ~KB89A51C.AE0693AA().IBBB3532();
        int scratchBits = ~scratchCopy.IBBB3532();
        // This NAND plus one gives ~(a & b) + 1, the two's complement negation of a & b. If a & b
        // is 6, the result is -6.
        PEAA23A2 notBoth = new BF3E65B1(topBits | scratchBits);

        PEAA23A2 one = new LFA9FE92((byte)1);
        int notBothValue = notBoth.IBBB3532();
        int oneValue = one.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notBothValue + oneValue));

        scratch = KB89A51C.HD0F6727(scratchSlot);
        KB89A51C.H80E5739(scratch.J12218AC());

        operand = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(operand));

        // Here the final local index comes from I781F008, while the other two methods read their
        // indexes from D9859B23.
        short index = AD004B06.I781F008();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
    }
}
