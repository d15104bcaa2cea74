public partial class F29A8F0A
{
    private void LC214A9E()
    {
        // Two values are popped, and ~a | ~b equals ~(a & b), so the pushed int is their NAND. For
        // example, 12 and 10 give ~8.
        PEAA23A2 first = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left | right);

        byte operand = AD004B06.I0B8C49A();
        PEAA23A2 shiftValue = new LFA9FE92(operand);
        uint bits = combined.C52F8EA1();
        int shift = shiftValue.IBBB3532();
        // The unsigned shift on an int uses only the low 5 bits of the count, so an operand of 33
        // shifts by 1. Zeros fill from the left.
        PEAA23A2 shifted = new BF3E65B1((int)bits >>> shift);

        int top = KB89A51C.AE0693AA().IBBB3532();
        int value = shifted.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top + value));

        operand = 1;
        KB89A51C.H80E5739(new LFA9FE92(operand));

        // Both operands of the NAND are the local's copy and the value now on top of the stack.
        short index = AD004B06.G3B02E80();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = local.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        index = -2;
        local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());

        index = -1;
        local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
    }

    private void IC83C4B0()
    {
        byte count = AD004B06.D82837BB();
        // The loop steps down by 13 with byte wraparound. Because 13 is odd, every start value
        // reaches 0, but a count of 0 runs 256 passes. Each pass replaces two longs with their
        // NOR, ~a & ~b.
        do
        {
            PEAA23A2 first = KB89A51C.AE0693AA();
            long left = ~KB89A51C.AE0693AA().I70C8989();
            long right = ~first.I70C8989();
            KB89A51C.H80E5739(new G430389D(left & right));
            count = (byte)(count - 13);
        }
        while (count != 0);

        PEAA23A2 value = KB89A51C.AE0693AA();
        short index = -1;
        KB89A51C.L89DBB34(index, value);

        byte operand = AD004B06.D82837BB();
        PEAA23A2 shiftValue = new LFA9FE92(operand);
        ulong bits = KB89A51C.AE0693AA().H802258D();
        int shift = shiftValue.IBBB3532();
        // The unsigned long shift uses only the low 6 bits of the count.
        KB89A51C.H80E5739(new G430389D((long)bits >>> shift));
    }

    private void I407AB22()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = first.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        short index = AD004B06.I781F008();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());

        int constant = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(constant));
    }

    private void C7B9019F()
    {
        PEAA23A2 shiftValue = KB89A51C.AE0693AA();
        ulong bits = KB89A51C.AE0693AA().H802258D();
        int shift = shiftValue.IBBB3532();
        PEAA23A2 shifted = new G430389D((long)bits >>> shift);

        long left = KB89A51C.AE0693AA().I70C8989();
        long right = shifted.I70C8989();
        KB89A51C.H80E5739(new G430389D(left + right));

        byte count = AD004B06.MC8B1930();
        PEAA23A2 local;
        // A count of 0 wraps to 255 and pushes 256 copies, not none.
        do
        {
            short index = AD004B06.IA839A2A();
            local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count = (byte)(count - 1);
        }
        while (count != 0);

        long constant = AD004B06.ND2DF61F();
        PEAA23A2 constantValue = new G430389D(constant);
        left = KB89A51C.AE0693AA().I70C8989();
        right = constantValue.I70C8989();
        PEAA23A2 sum = new G430389D(left + right);

        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~sum.I70C8989();
        PEAA23A2 combined = new G430389D(left & right);

        byte operand = 63;
        shiftValue = new LFA9FE92(operand);
        bits = combined.H802258D();
        shift = shiftValue.IBBB3532();
        // A logical shift by 63 leaves only the former sign bit, so the result is 1 if the value
        // was negative and 0 otherwise.
        shifted = new G430389D((long)bits >>> shift);

        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~shifted.I70C8989();
        KB89A51C.H80E5739(new G430389D(left & right));

        short lastIndex = AD004B06.IA839A2A();
        local = KB89A51C.HD0F6727(lastIndex);
        KB89A51C.H80E5739(local.J12218AC());
    }
}
