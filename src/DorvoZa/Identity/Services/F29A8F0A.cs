
public partial class F29A8F0A
{
    private void PA07CD20()
    {
        // Two values a then b are read, and ~b & ~a is formed, which by De Morgan equals ~(a | b);
        // with a = 5 and b = 3 this gives ~7 = -8.
        PEAA23A2 first = KB89A51C.AE0693AA();
        int second = ~KB89A51C.AE0693AA().IBBB3532();
        PEAA23A2 nor = new BF3E65B1(second & ~first.IBBB3532());
        // A third value, read after the first two, is added to that NOR result.
        int addend = KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(addend + nor.IBBB3532()));

        PEAA23A2 scratch = KB89A51C.HD0F6727(-1).J12218AC();
        // ~t | ~s equals ~(t & s), so this is the NAND of the value read here and the one read
        // through HD0F6727(-1).
        int top = ~KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top | ~scratch.IBBB3532()));

        short index = AD004B06.K42FE93E();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.I0B3001D()));
    }

    private void E2378B92()
    {
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.NA1F7235()));
        PEAA23A2 local = KB89A51C.HD0F6727(AD004B06.H3AEFF83());
        PEAA23A2 localValue = local.J12218AC();
        int top = ~KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top | ~localValue.IBBB3532()));

        // The test comes after the body and count is a byte, so a count of 0 wraps to 255 at the
        // first decrement and the body runs 256 times; a count of 1 runs it once.
        byte count = AD004B06.PB8154AE();
        do
        {
            short index = AD004B06.H3AEFF83();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
        } while (--count != 0);

        count = AD004B06.PB8154AE();
        do
        {
            // Each pass combines two values into their NOR, using the same identity as in
            // PA07CD20.
            PEAA23A2 first = KB89A51C.AE0693AA();
            int second = ~KB89A51C.AE0693AA().IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(second & ~first.IBBB3532()));
        } while (--count != 0);

        KB89A51C.L89DBB34(-1, KB89A51C.AE0693AA());
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.NA1F7235()));

        count = AD004B06.PB8154AE();
        do
        {
            short index = AD004B06.H3AEFF83();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
        } while (--count != 0);

        // With reads a, b, c in that order, the two NAND steps give ~(c & ~(a & b)), which equals
        // ~c | (a & b).
        PEAA23A2 upper = KB89A51C.AE0693AA();
        int lower = ~KB89A51C.AE0693AA().IBBB3532();
        PEAA23A2 combined = new BF3E65B1(lower | ~upper.IBBB3532());
        int last = ~KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(last | ~combined.IBBB3532()));
    }

    private void FC1EA6BF()
    {
        PEAA23A2 shift = KB89A51C.AE0693AA();
        uint value = KB89A51C.AE0693AA().C52F8EA1();
        int count = shift.IBBB3532();
        // >>> shifts in zero bits whatever the sign, and C# uses only the low five bits of count,
        // so 33 shifts by 1; 0xFFFFFFF0 shifted by 4 gives 0x0FFFFFFF.
        PEAA23A2 result = new BF3E65B1((int)value >>> count);
        KB89A51C.L89DBB34(-1, result);
        KB89A51C.H80E5739(new IB9D9A21((sbyte)-1));
    }

    private void N7B8C8A9()
    {
        byte operand = AD004B06.K6333086();
        KB89A51C.H80E5739(new LFA9FE92(operand));
        _ = new BF3E65B1(AD004B06.I0B3001D());
    }
}
