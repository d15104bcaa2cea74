public partial class F29A8F0A
{
    /// <summary>
    /// Runs a sequence of 32-bit bitwise operations on the evaluation stack and the locals.
    /// </summary>
    private void A4811A92()
    {
        // The first pop is the right operand, so the value pushed last is the one popped first.
        PEAA23A2 right = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int other = ~right.IBBB3532();
        // Complementing both operands and ANDing them gives NOR: for 0b1100 and 0b1010 the low
        // bits come out 0b0001.
        KB89A51C.H80E5739(new BF3E65B1(left & other));

        byte count = AD004B06.I0B8C49A();
        // A count of zero does not skip the loop: the body runs once, the decrement wraps the byte
        // to 255, and the loop runs 256 times in all.
        do
        {
            short index = AD004B06.G3B02E80();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            PEAA23A2 copy = local.J12218AC();
            int top = ~KB89A51C.AE0693AA().IBBB3532();
            int value = ~copy.IBBB3532();
            // Complementing both operands and ORing them gives NAND, so each pass replaces the
            // stack top with NAND(top, local) and then pushes a second local.
            KB89A51C.H80E5739(new BF3E65B1(top | value));

            index = AD004B06.G3B02E80();
            local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        count = AD004B06.I0B8C49A();
        do
        {
            PEAA23A2 second = KB89A51C.AE0693AA();
            int first = ~KB89A51C.AE0693AA().IBBB3532();
            int last = ~second.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(first | last));
            count--;
        }
        while (count != 0);

        short target = AD004B06.G3B02E80();
        PEAA23A2 popped = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(target, popped);
        // This pop discards the entry below the one just stored, leaving the stack one value
        // shorter than the store alone would.
        KB89A51C.AE0693AA();

        PEAA23A2 upper = KB89A51C.AE0693AA();
        int lower = ~KB89A51C.AE0693AA().IBBB3532();
        int higher = ~upper.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(lower | higher));

        short slot = AD004B06.G3B02E80();
        PEAA23A2 variable = KB89A51C.HD0F6727(slot);
        PEAA23A2 duplicate = variable.J12218AC();
        int stackValue = ~KB89A51C.AE0693AA().IBBB3532();
        int localValue = ~duplicate.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(stackValue & localValue));

        // The constant is pushed as LFA9FE92 rather than BF3E65B1.
        byte constant = 31;
        KB89A51C.H80E5739(new LFA9FE92(constant));
    }

    /// <summary>
    /// Runs a sequence of 64-bit bitwise operations on the evaluation stack and the locals.
    /// </summary>
    private void A300C488()
    {
        byte count = AD004B06.MC8B1930();
        do
        {
            short index = AD004B06.IA839A2A();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            PEAA23A2 copy = local.J12218AC();
            long top = ~KB89A51C.AE0693AA().I70C8989();
            long value = ~copy.I70C8989();
            KB89A51C.H80E5739(new G430389D(top | value));
            count--;
        }
        while (count != 0);

        PEAA23A2 second = KB89A51C.AE0693AA();
        long first = ~KB89A51C.AE0693AA().I70C8989();
        long last = ~second.I70C8989();
        PEAA23A2 result = new G430389D(first | last);

        // Negative indices are passed straight to the local lookup, the same as indices read from
        // the stream.
        short target = -2;
        KB89A51C.L89DBB34(target, result);
        KB89A51C.AE0693AA();

        short source = -1;
        PEAA23A2 variable = KB89A51C.HD0F6727(source);
        PEAA23A2 duplicate = variable.J12218AC();
        long stackValue = ~KB89A51C.AE0693AA().I70C8989();
        long localValue = ~duplicate.I70C8989();
        KB89A51C.H80E5739(new G430389D(stackValue | localValue));

        // Like the first loop, a zero count runs this loop 256 times.
        count = AD004B06.MC8B1930();
        do
        {
            short index = AD004B06.IA839A2A();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 upper = KB89A51C.AE0693AA();
        long lower = ~KB89A51C.AE0693AA().I70C8989();
        long higher = ~upper.I70C8989();
        PEAA23A2 combined = new G430389D(lower & higher);

        // Combining the NOR result with the next popped value gives a second NOR, which uses up
        // three stack entries for one result.
        long next = ~KB89A51C.AE0693AA().I70C8989();
        long previous = ~combined.I70C8989();
        KB89A51C.H80E5739(new G430389D(next & previous));
    }

    /// <summary>
    /// Combines the top of the stack with the local at index -1 and pushes the 32-bit result.
    /// </summary>
    private void O29D63AB()
    {
        short index = -1;
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = local.J12218AC();
        int top = ~KB89A51C.AE0693AA().IBBB3532();
        int value = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top | value));
    }
}
