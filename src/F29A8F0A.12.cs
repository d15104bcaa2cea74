public partial class F29A8F0A
{
    /// <summary>
    /// Reads operands from AD004B06 in a fixed order and hands each result to KB89A51C.H80E5739:
    /// copies of indexed slots, an add, NOR, shift and add chain, a literal, and NAND or NOR mixes
    /// of copied slots with KB89A51C.AE0693AA().
    /// </summary>
    private void I6BE480C()
    {
        // The do-while always runs once; a count of 0 decrements to 255 when unchecked, giving 256
        // passes.
        byte count = AD004B06.GE12518A();
        short index;
        F29A8F0A.PEAA23A2 slot;

        do
        {
            index = AD004B06.J72AFA1E();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);

        int left = AD004B06.E49F0394();
        F29A8F0A.PEAA23A2 operand = new F29A8F0A.BF3E65B1(left);
        left = KB89A51C.AE0693AA().IBBB3532();
        int right = operand.IBBB3532();
        F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(left + right);

        // ~a & ~b is the NOR of the sum and AE0693AA()'s value.
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~sum.IBBB3532();
        F29A8F0A.PEAA23A2 masked = new F29A8F0A.BF3E65B1(right & left);

        byte code = AD004B06.GE12518A();
        F29A8F0A.PEAA23A2 shiftCount = new F29A8F0A.LFA9FE92(code);
        uint bits = masked.C52F8EA1();
        left = shiftCount.IBBB3532();
        // The >>> shift fills with zeros, and only the low five bits of the count apply, so 33
        // shifts by 1.
        F29A8F0A.PEAA23A2 shifted = new F29A8F0A.BF3E65B1((int)bits >>> left);

        code = AD004B06.GE12518A();
        // The sbyte cast sign-extends the byte, so 0xFF gives -1.
        F29A8F0A.PEAA23A2 addend = new F29A8F0A.IB9D9A21((sbyte)code);
        left = shifted.IBBB3532();
        right = addend.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));

        index = AD004B06.J72AFA1E();
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());

        left = AD004B06.E49F0394();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left));

        index = AD004B06.J72AFA1E();
        slot = KB89A51C.HD0F6727(index);
        F29A8F0A.PEAA23A2 copy = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        // ~a | ~b is the NAND of both values.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));

        // A fixed -2 stands in for a read index.
        index = -2;
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());

        index = AD004B06.J72AFA1E();
        slot = KB89A51C.HD0F6727(index);
        copy = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        // ~a & ~b is the NOR of both values.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
    }
}
