public partial class F29A8F0A
{
    private void DC215D1A()
    {
        // A count of zero wraps to 255 here, so the loop always runs at least once.
        byte count = AD004B06.I0B8C49A();
        do
        {
            short index = AD004B06.G3B02E80();
            PEAA23A2 item = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(item.J12218AC());
            count--;
        }
        while (count != 0);

        // The top of the stack is popped first, so it becomes the second operand.
        PEAA23A2 second = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~second.IBBB3532();
        // ~a & ~b equals ~(a | b), so this pushes the NOR of the two popped values.
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        short slot = AD004B06.G3B02E80();
        PEAA23A2 loaded = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = loaded.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        // ~a | ~b equals ~(a & b), so this pushes the NAND of the popped value and the local.
        KB89A51C.H80E5739(new BF3E65B1(right | left));

        count = AD004B06.I0B8C49A();
        do
        {
            short index = AD004B06.G3B02E80();
            PEAA23A2 item = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(item.J12218AC());
            count--;
        }
        while (count != 0);

        second = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~second.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        slot = AD004B06.G3B02E80();
        loaded = KB89A51C.HD0F6727(slot);
        copy = loaded.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(right | left);
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~combined.IBBB3532();
        PEAA23A2 result = new BF3E65B1(left | right);
        // The result is stored to the fixed slot -2 instead of being pushed.
        slot = -2;
        KB89A51C.L89DBB34(slot, result);
    }

    private void B52A0820()
    {
        PEAA23A2 shiftItem = KB89A51C.AE0693AA();
        uint raw = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftItem.IBBB3532();
        // Casting to int and using >>> gives a logical shift with zero fill, and the shift count
        // is masked to its low five bits.
        PEAA23A2 shifted = new BF3E65B1((int)raw >>> shift);

        byte index = AD004B06.PB8154AE();
        // Going through sbyte sign-extends the byte, so 0xFF adds -1.
        PEAA23A2 indexed = new IB9D9A21((sbyte)index);
        int left = shifted.IBBB3532();
        int right = indexed.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        short slot = AD004B06.H3AEFF83();
        PEAA23A2 loaded = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = loaded.J12218AC();
        left = AD004B06.NA1F7235();
        PEAA23A2 constant = new BF3E65B1(left);
        right = ~copy.IBBB3532();
        left = ~constant.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right | left));
    }

    private void ME15973F()
    {
        int operand = AD004B06.H789B4B9();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
        short slot = -1;
        PEAA23A2 loaded = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(loaded.J12218AC());
        operand = AD004B06.H789B4B9();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }

    private void G90BCAA7()
    {
        // The popped value is discarded.
        KB89A51C.AE0693AA();
        byte tag = AD004B06.I0B8C49A();
        KB89A51C.H80E5739(new LFA9FE92(tag));
        int operand = AD004B06.O0096E95();
        KB89A51C.H80E5739(new BF3E65B1(operand));
        operand = AD004B06.O0096E95();
        PEAA23A2 value = new D6292AA6(I6BBFA37(operand));
        KB89A51C.H80E5739(new E189C284(value.O49ED917(), this));
    }

    private void DF28AEAE()
    {
        int operand = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }
}
