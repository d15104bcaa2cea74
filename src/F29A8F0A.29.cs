public partial class F29A8F0A
{
    private void O3BA4B0E()
    {
        long operand = AD004B06.K81FF8B6();
        F29A8F0A.PEAA23A2 operandValue = new F29A8F0A.G430389D(operand);
        long left = KB89A51C.AE0693AA().I70C8989();
        long right = operandValue.I70C8989();
        F29A8F0A.PEAA23A2 sum = new F29A8F0A.G430389D(left + right);
        // This pops the next value. ~a & ~b equals ~(a | b), so the masked value is the NOR of
        // that value and the sum.
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~sum.I70C8989();
        F29A8F0A.PEAA23A2 masked = new F29A8F0A.G430389D(right & left);
        byte shiftOperand = AD004B06.K117B20B();
        F29A8F0A.PEAA23A2 shiftValue = new F29A8F0A.LFA9FE92(shiftOperand);
        ulong bits = masked.H802258D();
        int shift = shiftValue.IBBB3532();
        // The cast keeps the 64 bits as they are, and >>> shifts in zeros, so the result is a
        // logical shift. Masking with 63 keeps the count in 0 to 63.
        F29A8F0A.PEAA23A2 shifted = new F29A8F0A.G430389D((long)bits >>> (shift & 63));
        short slot = AD004B06.D9859B23();
        KB89A51C.L89DBB34(slot, shifted);
        slot = 14;
        F29A8F0A.PEAA23A2 result = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(new F29A8F0A.J7BCC4B5(result));
    }

    private void K89DF50D()
    {
        short slot = -3;
        F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());
        byte count = AD004B06.GD885A96();
        // A do-while runs at least once. A count of 0 wraps the byte to 255 after the first pass,
        // so it gives 256 passes.
        do
        {
            F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
            int second = ~KB89A51C.AE0693AA().IBBB3532();
            int inverted = ~first.IBBB3532();
            // Each pass pushes the NOR of the two top values, so every pass leaves the stack one
            // entry shorter.
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(second & inverted));
            count--;
        }
        while (count != 0);

        slot = -2;
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, value);
        // The popped value is dropped on purpose.
        KB89A51C.AE0693AA();

        slot = -1;
        value = KB89A51C.HD0F6727(slot);
        F29A8F0A.PEAA23A2 copy = value.J12218AC();
        int top = ~KB89A51C.AE0693AA().IBBB3532();
        int copied = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(top & copied));

        count = AD004B06.GD885A96();
        do
        {
            slot = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        F29A8F0A.PEAA23A2 firstPopped = KB89A51C.AE0693AA();
        int secondInverted = ~KB89A51C.AE0693AA().IBBB3532();
        int firstInverted = ~firstPopped.IBBB3532();
        // ~a | ~b equals ~(a & b), so this is the NAND of the two popped values.
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(secondInverted | firstInverted);

        int nextInverted = ~KB89A51C.AE0693AA().IBBB3532();
        int combinedInverted = ~combined.IBBB3532();
        // This is the NOR of the next value and that NAND result.
        F29A8F0A.PEAA23A2 result = new F29A8F0A.BF3E65B1(nextInverted & combinedInverted);

        slot = AD004B06.D5A301AF();
        KB89A51C.L89DBB34(slot, result);

        slot = AD004B06.D5A301AF();
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, value);
    }

    private void LE3D6C10()
    {
        short slot = AD004B06.J72AFA1E();
        F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, value);
        slot = 22;
        value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());
        int operand = AD004B06.E49F0394();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(operand)));
    }
}
