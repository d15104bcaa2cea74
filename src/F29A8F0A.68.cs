public partial class F29A8F0A
{
    private void I4321805()
    {
        var operand = AD004B06.E49F0394();
        new BF3E65B1(operand);
        KB89A51C.H80E5739(new LFA9FE92((byte)4));
        operand = AD004B06.E49F0394();
        PEAA23A2 field = new D6292AA6(I6BBFA37(operand));
        KB89A51C.H80E5739(new E189C284(field.O49ED917(), this));
    }

    private void CD381232()
    {
        const short scratchSlot = -1;

        PEAA23A2 top = KB89A51C.AE0693AA();
        long left = KB89A51C.AE0693AA().I70C8989();
        long right = top.I70C8989();
        PEAA23A2 sum = new G430389D(left + right);

        // The operand to the right of & is taken first, so its value was the top item. ~a & ~b
        // equals ~(a | b): for 5 and 3 this gives ~7.
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~sum.I70C8989();
        PEAA23A2 masked = new G430389D(left & right);

        var shiftOperand = AD004B06.GD885A96();
        PEAA23A2 shift = new LFA9FE92(shiftOperand);
        // The shift is unsigned, so no sign bits are copied in. C# uses only the low 6 bits of
        // count for a 64-bit value, so 64 shifts by 0.
        ulong bits = masked.H802258D();
        int count = shift.IBBB3532();
        KB89A51C.H80E5739(new G430389D((long)(bits >> count)));

        PEAA23A2 slot = KB89A51C.HD0F6727(scratchSlot);
        PEAA23A2 stored = slot.J12218AC();
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~stored.I70C8989();
        KB89A51C.H80E5739(new G430389D(right & left));

        var remaining = AD004B06.GD885A96();
        // The body runs before the count is tested, so at least one local is always pushed.
        do
        {
            var local = AD004B06.D5A301AF();
            slot = KB89A51C.HD0F6727(local);
            KB89A51C.H80E5739(slot.J12218AC());
        }
        while (--remaining != 0);

        top = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~top.I70C8989();
        PEAA23A2 combined = new G430389D(right & left);

        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~combined.I70C8989();
        // ~a | ~b equals ~(a & b): for 6 and 3 this gives ~2.
        PEAA23A2 merged = new G430389D(right | left);
        // The scratch slot is written here, before lines 70–71 read it back.
        KB89A51C.L89DBB34(scratchSlot, merged);

        var localIndex = AD004B06.D5A301AF();
        slot = KB89A51C.HD0F6727(localIndex);
        stored = slot.J12218AC();
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~stored.I70C8989();
        KB89A51C.H80E5739(new G430389D(right | left));

        KB89A51C.H80E5739(new LFA9FE92((byte)1));

        slot = KB89A51C.HD0F6727(scratchSlot);
        stored = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~stored.I70C8989();
        KB89A51C.H80E5739(new G430389D(left & right));

        localIndex = AD004B06.D5A301AF();
        slot = KB89A51C.HD0F6727(localIndex);
        KB89A51C.H80E5739(slot.J12218AC());

        slot = KB89A51C.HD0F6727(scratchSlot);
        KB89A51C.H80E5739(slot.J12218AC());
    }

    private void M49269B8()
    {
        var operand = AD004B06.NA1F7235();
        PEAA23A2 field = new D6292AA6(I6BBFA37(operand));
        PEAA23A2 target = new E189C284(field.O49ED917(), this);
        // Each store takes the value that is current at that moment, so the two fields receive
        // consecutive values in order.
        PEAA23A2 value = KB89A51C.AE0693AA();
        target.HCA004A9(value);

        operand = AD004B06.NA1F7235();
        field = new D6292AA6(I6BBFA37(operand));
        target = new E189C284(field.O49ED917(), this);
        value = KB89A51C.AE0693AA();
        target.HCA004A9(value);
    }
}
