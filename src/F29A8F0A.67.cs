public partial class F29A8F0A
{
    private void P821CC80()
    {
        short index = -1;
        PEAA23A2 value = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = value.J12218AC();
        // The complements are ANDed, so this pushes NOR of the slot and the popped value. For
        // example, 0b1100 with 0b1010 gives ~0b1110.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        index = AD004B06.FA8BB421();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        byte count = AD004B06.L4353F8E();
        // The body runs before the test, so a count of 0 wraps to 255 and iterates 256 times.
        do
        {
            // The first pop is the top of the stack, so it becomes the right operand.
            PEAA23A2 top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            // OR of the complements is NAND of the two popped values.
            KB89A51C.H80E5739(new BF3E65B1(left | right));
            count--;
        } while (count != 0);

        index = -2;
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);
        // This pops and discards the next value after the store.
        KB89A51C.AE0693AA();

        index = -1;
        value = KB89A51C.HD0F6727(index);
        copy = value.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right | left));

        count = AD004B06.L4353F8E();
        do
        {
            index = AD004B06.FA8BB421();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        PEAA23A2 second = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~second.IBBB3532();
        // This re-pushes a copy of the last slot loaded in the loop, so it sits beneath the sum.
        KB89A51C.H80E5739(value.J12218AC());
        // Adding the complements yields -(a + b) - 2, with int wraparound. For example, 3 and 4
        // give -4 + -5 = -9.
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        byte flag = 1;
        KB89A51C.H80E5739(new LFA9FE92(flag));

        index = AD004B06.FA8BB421();
        value = KB89A51C.HD0F6727(index);
        copy = value.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        index = AD004B06.FA8BB421();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void EBB9CB20()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        byte count = AD004B06.PB8154AE();
        // The body runs before the test, so a count of 0 iterates 256 times.
        do
        {
            short index = AD004B06.H3AEFF83();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        } while (count != 0);

        top = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~top.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(right | left);

        left = ~KB89A51C.AE0693AA().IBBB3532();
        // This NORs the third operand with the NAND result.
        right = ~combined.IBBB3532();
        PEAA23A2 result = new BF3E65B1(left & right);

        short target = AD004B06.H3AEFF83();
        KB89A51C.L89DBB34(target, result);

        int constant = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        short source = AD004B06.H3AEFF83();
        PEAA23A2 loaded = KB89A51C.HD0F6727(source);
        KB89A51C.H80E5739(loaded.J12218AC());
    }

    private void D69DF385()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        // This uses the 64-bit form of the same NAND, read with I70C8989 and pushed as G430389D.
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~top.I70C8989();
        KB89A51C.H80E5739(new G430389D(left | right));

        short index = AD004B06.G3B02E80();
        PEAA23A2 value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
    }
}
