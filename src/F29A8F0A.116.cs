public partial class F29A8F0A
{
    /// <summary>
    /// Reads four operands in order from AD004B06 and hands each to KB89A51C.H80E5739; the third is
    /// rebuilt from inner's O49ED917 result together with this instance, then converted by AC13D431
    /// before being passed on.
    /// </summary>
    private void L7AB6000()
    {
        int value = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(value));
        byte flag = AD004B06.PB8154AE();
        KB89A51C.H80E5739(new LFA9FE92(flag));
        value = AD004B06.NA1F7235();
        PEAA23A2 inner = new D6292AA6(I6BBFA37(value));
        PEAA23A2 wrapped = new E189C284(inner.O49ED917(), this);
        KB89A51C.H80E5739(wrapped.AC13D431());
        value = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(value)));
    }

    private void J93C1E8F()
    {
        // The byte is read before the short, so this order must match the operand stream; the
        // LFA9FE92 built from the byte is stored by L89DBB34 at the short index.
        byte flag = AD004B06.P125C2B0();
        PEAA23A2 entry = new LFA9FE92(flag);
        short index = AD004B06.F31E7C28();
        KB89A51C.L89DBB34(index, entry);
    }

    private void PB3C3438()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        PEAA23A2 first = slot.J12218AC();
        // Since ~x & ~y equals ~(x | y), values 5 and 3 give ~7, which is -8.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        index = AD004B06.IA839A2A();
        slot = KB89A51C.HD0F6727(index);
        PEAA23A2 second = slot.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~second.IBBB3532();
        // Since ~x | ~y equals ~(x & y), values 5 and 3 give ~1, which is -2.
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        byte count = AD004B06.MC8B1930();
        // A do-while body runs at least once, so a count of 0 decrements to 255 in the default
        // unchecked context and the loop makes 256 passes.
        do
        {
            index = AD004B06.IA839A2A();
            slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        index = AD004B06.IA839A2A();
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());

        count = AD004B06.MC8B1930();
        do
        {
            // Each pass calls AE0693AA twice; which result goes on which side of the OR does not
            // change the value.
            PEAA23A2 popped = KB89A51C.AE0693AA();
            right = ~KB89A51C.AE0693AA().IBBB3532();
            left = ~popped.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(right | left));
            count--;
        }
        while (count != 0);

        index = AD004B06.IA839A2A();
        slot = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, slot);
        // The returned value is discarded and only the call's effect on KB89A51C remains.
        KB89A51C.AE0693AA();
        // A fixed index is used here instead of an operand read from AD004B06.
        index = -3;
        slot = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, slot);
    }

    private void N0B3B5A5()
    {
        short index = AD004B06.I781F008();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());

        byte count = AD004B06.D82837BB();
        // As in the loop above, a count of 0 here also gives 256 passes.
        do
        {
            PEAA23A2 popped = KB89A51C.AE0693AA();
            int left = ~KB89A51C.AE0693AA().IBBB3532();
            int right = ~popped.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left | right));
            count--;
        }
        while (count != 0);

        index = AD004B06.I781F008();
        slot = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, slot);
        // Discarded just like the earlier AE0693AA call between the two stores.
        KB89A51C.AE0693AA();
        index = AD004B06.I781F008();
        slot = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, slot);
        index = AD004B06.I781F008();
        slot = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(slot.J12218AC());
    }
}
