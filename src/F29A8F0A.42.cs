public partial class F29A8F0A
{
    /// <summary>
    /// Each operand is combined by negating the inputs and joining them with AND or OR, so the
    /// results follow from De Morgan's laws. ~a &amp; ~b equals ~(a | b), and ~a | ~b equals ~(a
    /// &amp; b).
    /// </summary>
    private void M998D995()
    {
        long operand = AD004B06.MF3A2510();
        PEAA23A2 constant = new G430389D(operand);
        long left = KB89A51C.AE0693AA().I70C8989();
        long right = constant.I70C8989();
        PEAA23A2 sum = new G430389D(left + right);
        // notTop & notSum has its sign bit set only when both the value from AE0693AA and the sum
        // are non-negative, for example top 5 and operand 3 (sum 8).
        long notTop = ~KB89A51C.AE0693AA().I70C8989();
        long notSum = ~sum.I70C8989();
        PEAA23A2 combined = new G430389D(notTop & notSum);
        PEAA23A2 mask = new LFA9FE92(63);
        ulong bits = combined.H802258D();
        int shift = mask.IBBB3532();
        // The logical shift by (shift & 63) runs on the ulong bits, so with a shift of 63 only bit
        // 63 is left. The result is 0 or 1, never -1.
        PEAA23A2 shifted = new G430389D((long)bits >>> (shift & 63));
        short index = AD004B06.I781F008();
        KB89A51C.L89DBB34(index, shifted);

        PEAA23A2 scratch = KB89A51C.HD0F6727(-1);
        PEAA23A2 first = scratch.J12218AC();
        int notNext = ~KB89A51C.AE0693AA().IBBB3532();
        int notFirst = ~first.IBBB3532();
        PEAA23A2 both = new BF3E65B1(notNext & notFirst);
        PEAA23A2 increment = new LFA9FE92(1);
        int bothValue = both.IBBB3532();
        int incrementValue = increment.IBBB3532();
        // Adding 1 to ~(next | first) gives its two's-complement negation, so -(next | first) is
        // stored.
        KB89A51C.H80E5739(new BF3E65B1(bothValue + incrementValue));

        scratch = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(scratch.J12218AC());
        int immediate = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(immediate));

        scratch = KB89A51C.HD0F6727(-1);
        PEAA23A2 second = scratch.J12218AC();
        int notTopValue = ~KB89A51C.AE0693AA().IBBB3532();
        int notSecond = ~second.IBBB3532();
        // This stores ~(top & second).
        KB89A51C.H80E5739(new BF3E65B1(notTopValue | notSecond));

        scratch = KB89A51C.HD0F6727(-2);
        KB89A51C.H80E5739(scratch.J12218AC());
    }

    private void P89F1B8F()
    {
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-1, value);
        value = KB89A51C.HD0F6727(-1);
        PEAA23A2 copy = value.J12218AC();
        int notNext = ~KB89A51C.AE0693AA().IBBB3532();
        int notCopy = ~copy.IBBB3532();
        // This stores ~(next & copy) in the same way.
        KB89A51C.H80E5739(new BF3E65B1(notNext | notCopy));
        byte immediate = AD004B06.P125C2B0();
        // The byte immediate is widened to a non-negative value between 0 and 255.
        KB89A51C.H80E5739(new LFA9FE92(immediate));
    }

    private void O2B0BD23()
    {
        PEAA23A2 value = KB89A51C.HD0F6727(4);
        KB89A51C.H80E5739(value.J12218AC());
        int operand = AD004B06.B60820A5();
        // The operand is passed through I6BBFA37 before it is wrapped.
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }
}
