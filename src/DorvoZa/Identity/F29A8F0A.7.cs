
public partial class F29A8F0A
{
    private void EFA22AA7()
    {
        // The double comes from AE0693AA, and the converted value and its status code go back
        // together through H80E5739.
        double value = KB89A51C.AE0693AA().H21D4982();
        ulong converted = unchecked((ulong)value);
        // The cast is unchecked, so an out-of-range double gives an unspecified ulong. This test
        // flags values at or below -1, at or above 2^64, and NaN, because every comparison with
        // NaN is false. For example, -0.5 passes and converts to 0.
        int overflow = !(value > -1d) || !(value < 18446744073709551616d) ? -533193659 : 0;
        KB89A51C.H80E5739(new F29A8F0A.I8028D26(new F29A8F0A.G430389D((long)converted), overflow));
    }

    private void IEB7BE9D()
    {
        // Adds the byte operand read from AD004B06 to the int from AE0693AA.
        byte operand = AD004B06.I0B8C49A();
        F29A8F0A.PEAA23A2 immediate = new F29A8F0A.LFA9FE92(operand);
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = immediate.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));

        F29A8F0A.PEAA23A2 top = KB89A51C.HD0F6727(-1).J12218AC();
        F29A8F0A.PEAA23A2 constant = new F29A8F0A.BF3E65B1(AD004B06.O0096E95());
        // Complementing both inputs and then applying OR gives NAND, because ~a | ~b equals ~(a &
        // b). For a=6 and b=3, a&b=2, so the result is ~2 = -3.
        left = ~top.IBBB3532();
        right = ~constant.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));

        short slot = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(slot).J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~local.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right | left));

        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(AD004B06.O0096E95()));

        // Because do-while tests after the body, a count of 0 wraps to 255 on the decrement and
        // the loop runs 256 times.
        byte count = AD004B06.I0B8C49A();
        do
        {
            slot = AD004B06.G3B02E80();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(slot).J12218AC());
            count--;
        }
        while (count != 0);

        F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~popped.IBBB3532();
        // This step NANDs the two values with each other, and the next step NANDs that result with
        // one further value from AE0693AA.
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(right | left);
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~combined.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
    }

    private void JE2ECF08()
    {
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));

        short slot = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(slot).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~local.IBBB3532();
        // AND of two complements gives NOR, because ~a & ~b equals ~(a | b). For a=6 and b=3, the
        // result is ~7 = -8.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        byte count = AD004B06.I0B8C49A();
        do
        {
            slot = AD004B06.G3B02E80();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(slot).J12218AC());
            count--;
        }
        while (count != 0);

        // A zero count also runs 256 times here, and each pass folds two values from AE0693AA into
        // one.
        count = AD004B06.I0B8C49A();
        do
        {
            F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~popped.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
            count--;
        }
        while (count != 0);

        // Both results are written with index -1, the same index HD0F6727 reads above.
        KB89A51C.L89DBB34((short)-1, KB89A51C.AE0693AA());

        F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
        left = KB89A51C.AE0693AA().IBBB3532();
        right = second.IBBB3532();
        KB89A51C.L89DBB34((short)-1, new F29A8F0A.BF3E65B1(left + right));

        // The token read from AD004B06 is resolved by I6BBFA37 and wrapped. It is then paired with
        // this instance in an E189C284, which receives one more value from AE0693AA.
        int token = AD004B06.O0096E95();
        F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(token));
        F29A8F0A.PEAA23A2 frame = new F29A8F0A.E189C284(resolved.O49ED917(), this);
        frame.HCA004A9(KB89A51C.AE0693AA());
    }
}
