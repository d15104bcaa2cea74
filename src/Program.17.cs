public partial class F29A8F0A
{
    /// <summary>
    /// Calls AD004B06 and KB89A51C in a fixed order, and every AE0693AA result comes from a
    /// separate call, so moving a line changes which values get combined.
    /// </summary>
    private void DF357E9C()
    {
        short slot;
        PEAA23A2 value;
        int left;
        int right;
        byte count;

        slot = AD004B06.J72AFA1E();
        KB89A51C.H80E5739(new P8ABD03C((ushort)slot));
        count = AD004B06.GE12518A();
        // The body runs once before the test, so a starting count of 0 wraps to 255 on the byte
        // decrement and the loop then runs 256 times.
        do
        {
            slot = AD004B06.J72AFA1E();
            value = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(value.J12218AC());
            count = (byte)(count - 1);
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        // By De Morgan, ~a & ~b equals ~(a | b), so combined is the NOR of the two values.
        PEAA23A2 combined = new BF3E65B1(left & right);
        left = KB89A51C.AE0693AA().IBBB3532();
        right = combined.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        slot = AD004B06.J72AFA1E();
        value = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = value.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        // ~a | ~b equals ~(a & b), the NAND of the two values.
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        slot = AD004B06.J72AFA1E();
        value = KB89A51C.HD0F6727(slot);
        PEAA23A2 local = value.J12218AC();
        right = AD004B06.E49F0394();
        PEAA23A2 constant = new BF3E65B1(right);
        left = local.IBBB3532();
        right = constant.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(left + right);
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~sum.IBBB3532();
        // This is another NOR, so the sign bit of masked is 1 only when both operands have that
        // bit clear.
        PEAA23A2 masked = new BF3E65B1(left & right);

        byte shiftMask = 31;
        PEAA23A2 shiftValue = new LFA9FE92(shiftMask);
        uint bits = masked.C52F8EA1();
        left = shiftValue.IBBB3532();
        // The cast to int keeps the same bits, >>> fills with zeros, and the count is masked to
        // 0–31; with a count of 31, 0x80000000 gives 1 and 0x7FFFFFFF gives 0.
        PEAA23A2 shifted = new BF3E65B1((int)bits >>> (left & 31));

        slot = -1;
        value = shifted;
        KB89A51C.L89DBB34(slot, value);

        slot = 15;
        value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());
    }
}
