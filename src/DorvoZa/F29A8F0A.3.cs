
public partial class F29A8F0A
{
    private void CEB36BB6()
    {
        // The result of this first AE0693AA call is discarded; only the second call's result is
        // passed to L89DBB34 at index -3.
        KB89A51C.AE0693AA();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-3, value);
        value = KB89A51C.HD0F6727(-2);
        KB89A51C.H80E5739(value.J12218AC());
        value = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void E23F0286()
    {
        PEAA23A2 shiftValue = KB89A51C.AE0693AA();
        uint bits = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftValue.IBBB3532();
        // Casting to int and applying the unsigned shift fills the vacated high bits with zeros,
        // and C# masks the shift count to its low 5 bits. For example, 0x80000000 >>> 4 gives
        // 0x08000000, and a shift of 33 acts as 1.
        PEAA23A2 result = new BF3E65B1((int)bits >>> shift);
        short index = AD004B06.J72AFA1E();
        KB89A51C.L89DBB34(index, result);
        PEAA23A2 value = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void D4B46E36()
    {
        int constant = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        byte count = AD004B06.K6333086();
        short index;
        PEAA23A2 value;
        // A do-while runs its body at least once. If K6333086 returns 0, the byte count wraps to
        // 255 on its first decrement, so the loop then runs 256 times.
        do
        {
            index = AD004B06.K42FE93E();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        count = AD004B06.K6333086();
        do
        {
            PEAA23A2 top = KB89A51C.AE0693AA();
            // Complementing both operands and ANDing them gives the bitwise NOR, ~(left | right).
            // For example, with low bits 1100 and 1010, the result's low bits are 0001.
            int left = ~KB89A51C.AE0693AA().IBBB3532();
            int right = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left & right));
            index = AD004B06.K42FE93E();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        index = AD004B06.K42FE93E();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        // This loop applies the same NOR as above, but with no index fetch between steps.
        count = AD004B06.K6333086();
        do
        {
            PEAA23A2 top = KB89A51C.AE0693AA();
            int left = ~KB89A51C.AE0693AA().IBBB3532();
            int right = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left & right));
            count--;
        } while (count != 0);

        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-1, value);

        PEAA23A2 addend = KB89A51C.AE0693AA();
        int first = KB89A51C.AE0693AA().IBBB3532();
        int second = addend.IBBB3532();
        // The int addition wraps on overflow in an unchecked context, so int.MaxValue + 1 gives
        // int.MinValue.
        PEAA23A2 sum = new BF3E65B1(first + second);
        KB89A51C.L89DBB34(-1, sum);

        int token = AD004B06.I0B3001D();
        // The token is resolved through I6BBFA37, and the result is wrapped twice before the value
        // obtained next is handed to HCA004A9.
        PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
        PEAA23A2 target = new E189C284(resolved.O49ED917(), this);
        value = KB89A51C.AE0693AA();
        target.HCA004A9(value);
    }

    private void IABC088C()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        // On longs, ~left | ~right is the bitwise NAND, ~(left & right).
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~top.I70C8989();
        KB89A51C.H80E5739(new G430389D(left | right));

        PEAA23A2 value = KB89A51C.HD0F6727(-2);
        KB89A51C.H80E5739(value.J12218AC());

        short index = AD004B06.G3B02E80();
        value = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = value.J12218AC();
        long first = KB89A51C.AE0693AA().I70C8989();
        long second = copy.I70C8989();
        // The value found at the index is copied with J12218AC before its long is added to the
        // value from AE0693AA.
        KB89A51C.H80E5739(new G430389D(first + second));
    }

    private void EABE469A()
    {
        short index = AD004B06.D9859B23();
        PEAA23A2 value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
        value = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void E7A582AA()
    {
        PEAA23A2 value = KB89A51C.AE0693AA();
        PEAA23A2 converted = value.AC13D431();
        short index = AD004B06.H3AEFF83();
        KB89A51C.L89DBB34(index, converted);
        // Unlike the other direct lookups here, which use negative offsets, this one uses the
        // fixed positive index 4.
        value = KB89A51C.HD0F6727(4);
        KB89A51C.H80E5739(value.J12218AC());
    }
}
