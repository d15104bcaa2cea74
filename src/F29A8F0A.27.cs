public partial class F29A8F0A
{
    private void B4168616()
    {
        // The first pop is the top operand. Popping it before the second value keeps left and
        // right in stack order.
        PEAA23A2 top = KB89A51C.AE0693AA();
        // ~a | ~b equals ~(a & b), a NAND. For 6 and 3, 6 & 3 = 2 and ~2 = -3.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left | right);
        PEAA23A2 minusOne = new IB9D9A21((sbyte)-1);
        left = combined.IBBB3532();
        right = minusOne.IBBB3532();
        // Adding -1 to the NAND gives -(a & b) - 2. For 6 and 3 this is -4.
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        short index = AD004B06.G3B02E80();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        PEAA23A2 stored = slot.J12218AC();
        PEAA23A2 operand = new BF3E65B1(AD004B06.O0096E95());
        left = ~stored.IBBB3532();
        right = ~operand.IBBB3532();
        // NAND of the local slot value and an immediate operand from the instruction stream.
        KB89A51C.H80E5739(new BF3E65B1(left | right));
    }

    private void EE9EA08B()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        PEAA23A2 below = KB89A51C.AE0693AA();
        // The lower value goes first, so non-commutative combinations see operands in push order.
        KB89A51C.H80E5739(BF3E65B1.D68B29BC(below, top));
    }

    private void JD236C0D()
    {
        byte operandByte = 4;
        PEAA23A2 shiftCount = new LFA9FE92(operandByte);
        uint raw = KB89A51C.AE0693AA().C52F8EA1();
        int left = shiftCount.IBBB3532();
        // The uint read keeps all 32 bits, and >>> fills with zeros. 0xF0 becomes 0x0F, and a
        // negative value turns non-negative.
        PEAA23A2 shifted = new BF3E65B1((int)raw >>> left);

        operandByte = AD004B06.PB8154AE();
        PEAA23A2 mask = new LFA9FE92(operandByte);
        left = ~shifted.IBBB3532();
        int right = ~mask.IBBB3532();
        // NAND of the shifted value and a byte mask read from the stream.
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        PEAA23A2 slot = KB89A51C.HD0F6727((short)-1);
        PEAA23A2 stored = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~stored.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left | right);

        operandByte = AD004B06.PB8154AE();
        // The sbyte cast sign-extends, so operand byte 0xFF adds -1.
        PEAA23A2 signedOperand = new IB9D9A21((sbyte)operandByte);
        left = combined.IBBB3532();
        right = signedOperand.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        short index = AD004B06.H3AEFF83();
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());

        right = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(right));

        slot = KB89A51C.HD0F6727((short)-1);
        stored = slot.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~stored.IBBB3532();
        // ~a & ~b equals ~(a | b), a NOR.
        KB89A51C.H80E5739(new BF3E65B1(right & left));

        index = AD004B06.H3AEFF83();
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());

        index = AD004B06.H3AEFF83();
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());
    }

    private void B5309232()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        PEAA23A2 slot = KB89A51C.HD0F6727((short)-1);
        PEAA23A2 stored = slot.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~stored.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right & left));

        slot = KB89A51C.HD0F6727((short)-2);
        KB89A51C.H80E5739(slot.J12218AC());

        short index = AD004B06.FA8BB421();
        slot = KB89A51C.HD0F6727(index);
        stored = slot.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~stored.IBBB3532();
        // ~a | ~b is NAND again, applied to the NOR result and the indexed slot.
        KB89A51C.H80E5739(new BF3E65B1(right | left));
    }

    private void C3A17E3E()
    {
        short index = AD004B06.J72AFA1E();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(new J7BCC4B5(slot));

        int value = AD004B06.E49F0394();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(value)));
    }
}
