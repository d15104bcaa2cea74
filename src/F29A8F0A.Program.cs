public partial class F29A8F0A
{
    /// <summary>
    /// Each ~x | ~y below equals ~(x &amp; y), a NAND, and each ~x &amp; ~y equals ~(x | y), a NOR.
    /// </summary>
    private void O3A3F323()
    {
        int immediate = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(immediate));

        short index = AD004B06.I781F008();
        PEAA23A2 local = KB89A51C.HD0F6727(index).J12218AC();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~local.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        byte count = AD004B06.D82837BB();
        // A do-while on a byte counter runs at least once, and a count of 0 wraps to 255 on the
        // first decrement, giving 256 passes.
        do
        {
            index = AD004B06.I781F008();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
        }
        while (--count != 0);

        count = AD004B06.D82837BB();
        do
        {
            // The top is popped first, so the value beneath it becomes the left operand.
            PEAA23A2 top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left & right));
        }
        while (--count != 0);

        index = AD004B06.I781F008();
        KB89A51C.L89DBB34(index, KB89A51C.AE0693AA());

        immediate = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(immediate));

        index = AD004B06.I781F008();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());

        index = AD004B06.I781F008();
        local = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~local.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));
    }

    private void OF98BB20()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        short index = AD004B06.K42FE93E();
        PEAA23A2 local = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~local.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left | right);

        byte raw = AD004B06.K6333086();
        // The cast sign-extends the operand, so a raw byte of 0xFF adds -1 rather than 255.
        PEAA23A2 small = new IB9D9A21((sbyte)raw);
        left = combined.IBBB3532();
        right = small.IBBB3532();
        // The addition is unchecked by default, so an overflowing sum wraps instead of throwing.
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        KB89A51C.H80E5739(KB89A51C.HD0F6727(-1).J12218AC());

        int immediate = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new BF3E65B1(immediate));

        index = AD004B06.K42FE93E();
        local = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~local.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        KB89A51C.H80E5739(KB89A51C.HD0F6727(-2).J12218AC());

        index = AD004B06.K42FE93E();
        local = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~local.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));
    }
}
