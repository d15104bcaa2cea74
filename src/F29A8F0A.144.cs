public partial class F29A8F0A
{
    private void C319481F()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int inverted = ~right.IBBB3532();
        // ~a | ~b is NAND of the two popped values (De Morgan: ~(a & b)); the second pop is the
        // left operand.
        PEAA23A2 result = new BF3E65B1(left | inverted);
        short slot = AD004B06.K42FE93E();
        KB89A51C.L89DBB34(slot, result);
        byte constant = AD004B06.K6333086();
        // The operand byte is cast to sbyte, so 0x80 to 0xFF add as negative values (0xFF adds
        // -1).
        PEAA23A2 operand = new IB9D9A21((sbyte)constant);
        int value = KB89A51C.AE0693AA().IBBB3532();
        int addend = operand.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(value + addend));
        slot = -1;
        PEAA23A2 local = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(local.J12218AC());
        int pending = AD004B06.I0B3001D();
        while (true)
        {
            KB89A51C.H80E5739(new BF3E65B1(pending));
            local = KB89A51C.HD0F6727(slot);
            PEAA23A2 copy = local.J12218AC();
            int top = ~KB89A51C.AE0693AA().IBBB3532();
            pending = ~copy.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(top | pending));
            byte count = AD004B06.K6333086();
            // The loop body runs before the test, so a count byte of 0 wraps to 255 and pushes 256
            // slots.
            do
            {
                slot = AD004B06.K42FE93E();
                local = KB89A51C.HD0F6727(slot);
                KB89A51C.H80E5739(local.J12218AC());
                count--;
            }
            while (count != 0);
            slot = -5;
        }
    }

    private void PEBC5180()
    {
        int shift = AD004B06.H02728A5();
        PEAA23A2 shiftValue = new BF3E65B1(shift);
        int value = KB89A51C.AE0693AA().IBBB3532();
        int count = shiftValue.IBBB3532();
        // C# masks an int shift count to its low five bits, so a count of 33 shifts by 1.
        KB89A51C.H80E5739(new BF3E65B1(value << count));
        int next = AD004B06.H02728A5();
        KB89A51C.H80E5739(new BF3E65B1(next));
    }
}
