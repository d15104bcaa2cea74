public partial class F29A8F0A
{
    private void JA8C168B()
    {
        int value = AD004B06.MA8FE9B1();
        F29A8F0A.PEAA23A2 constant = new F29A8F0A.D6292AA6(I6BBFA37(value));
        F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 wrapped = new F29A8F0A.G22973B1(constant.O49ED917(), popped);
        KB89A51C.H80E5739(wrapped.AC13D431());

        short index = AD004B06.D9859B23();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index).J12218AC();
        F29A8F0A.PEAA23A2 offset = new F29A8F0A.BF3E65B1(AD004B06.MA8FE9B1());
        F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(local.IBBB3532() + offset.IBBB3532());

        // ~a & ~b equals ~(a | b), a NOR of the popped value and sum. For example, 5 and 2 give
        // ~7, which is -8.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~sum.IBBB3532();
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(left & right);

        byte bits = 31;
        F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(bits);
        uint raw = combined.C52F8EA1();
        int count = shift.IBBB3532();
        // The unsigned shift by 31 leaves only the top bit of combined, so sign is 0 or 1. It is 1
        // only when both the popped value and sum are non-negative.
        F29A8F0A.PEAA23A2 sign = new F29A8F0A.BF3E65B1((int)raw >>> count);

        // The sbyte cast sign-extends the operand, so delta lies in -128..127.
        F29A8F0A.PEAA23A2 delta = new F29A8F0A.IB9D9A21((sbyte)AD004B06.K117B20B());
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(sign.IBBB3532() + delta.IBBB3532()));

        KB89A51C.H80E5739(KB89A51C.HD0F6727(-1).J12218AC());
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(AD004B06.MA8FE9B1()));

        short nextIndex = AD004B06.D9859B23();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(nextIndex).J12218AC());
    }

    private void A78E6292()
    {
        F29A8F0A.PEAA23A2 scratch = KB89A51C.HD0F6727(-1).J12218AC();
        // This is a 64-bit NOR, because ~a & ~b equals ~(a | b).
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~scratch.I70C8989();
        KB89A51C.H80E5739(new F29A8F0A.G430389D(left & right));

        short index = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index).J12218AC();
        // ~a | ~b equals ~(a & b), a 64-bit NAND with the stored slot.
        long combined = ~KB89A51C.AE0693AA().I70C8989();
        long inverted = ~local.I70C8989();
        KB89A51C.H80E5739(new F29A8F0A.G430389D(combined | inverted));
    }

    private void P91339BA()
    {
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 target = new F29A8F0A.G22973B1(first.O49ED917(), second);
        target.HCA004A9(KB89A51C.AE0693AA());
        // This pops one more value and discards it.
        KB89A51C.AE0693AA();

        byte remaining = AD004B06.I0B8C49A();
        int token;
        // The body runs at least once. A count of 0 wraps to 255 on the decrement, so the loop
        // runs 256 times.
        do
        {
            short index = AD004B06.G3B02E80();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            token = AD004B06.O0096E95();
            KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(token)));
            remaining--;
        }
        while (remaining != 0);

        F29A8F0A.PEAA23A2 last = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 previous = KB89A51C.AE0693AA();
        target = new F29A8F0A.G22973B1(last.O49ED917(), previous);
        target.HCA004A9(KB89A51C.AE0693AA());
        KB89A51C.AE0693AA();

        KB89A51C.H80E5739(KB89A51C.HD0F6727(16).J12218AC());
        token = AD004B06.O0096E95();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(token)));
    }
}
