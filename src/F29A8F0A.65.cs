public partial class F29A8F0A
{
    /// <summary>
    /// J1376C1C makes a fixed sequence of calls on KB89A51C. Its slot numbers come from J72AFA1E or
    /// are fixed negative slots, and its loop counts come from GE12518A.
    /// </summary>
    private void J1376C1C()
    {
        short slot = AD004B06.J72AFA1E();
        F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, value);
        KB89A51C.AE0693AA();
        // Slot -3 is a fixed slot here rather than one taken from AD004B06.
        slot = -3;
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, value);

        int left;
        int right;
        // count is a byte and each do-while below decrements it before testing, so a count of n
        // runs n passes, but 0 wraps to 255 after the first decrement and runs 256 passes.
        byte count = AD004B06.GE12518A();
        do
        {
            slot = AD004B06.J72AFA1E();
            value = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(value.J12218AC());
            slot = AD004B06.J72AFA1E();
            value = KB89A51C.HD0F6727(slot);
            F29A8F0A.PEAA23A2 copy = value.J12218AC();
            // ~a & ~b equals ~(a | b), so the BF3E65B1 handed to H80E5739 holds the bitwise NOR of
            // the two values; for 5 and 3 it is ~7 = -8. Swapping left and right gives the same
            // result.
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~copy.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
            count--;
        } while (count != 0);

        // This applies the loop's NOR once more, to two values from AE0693AA.
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~top.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));

        count = AD004B06.GE12518A();
        do
        {
            slot = AD004B06.J72AFA1E();
            value = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        // Each pass takes two values from AE0693AA and hands their NOR to H80E5739, with the same
        // zero-count wraparound.
        count = AD004B06.GE12518A();
        do
        {
            top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
            count--;
        } while (count != 0);

        slot = AD004B06.J72AFA1E();
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, value);
        KB89A51C.AE0693AA();

        slot = AD004B06.J72AFA1E();
        value = KB89A51C.HD0F6727(slot);
        F29A8F0A.PEAA23A2 loaded = value.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~loaded.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        // Slots -2 and -1 are fixed, like -3 above.
        slot = -2;
        value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());

        slot = -1;
        value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());
    }

    /// <summary>
    /// G70E3B37 first stores a value in fixed slot -1, then repeats J1376C1C's load-and-NOR
    /// pattern.
    /// </summary>
    private void G70E3B37()
    {
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        // ~a | ~b equals ~(a & b), a NAND, unlike the NOR used elsewhere; for 5 and 3 it gives ~1
        // = -2.
        F29A8F0A.PEAA23A2 result = new F29A8F0A.BF3E65B1(left | right);
        short slot = -1;
        KB89A51C.L89DBB34(slot, result);

        // A count of 0 again gives 256 passes.
        byte count = AD004B06.GE12518A();
        do
        {
            slot = AD004B06.J72AFA1E();
            F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(value.J12218AC());
            slot = AD004B06.J72AFA1E();
            value = KB89A51C.HD0F6727(slot);
            F29A8F0A.PEAA23A2 copy = value.J12218AC();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~copy.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
            count--;
        } while (count != 0);

        top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        slot = AD004B06.J72AFA1E();
        F29A8F0A.PEAA23A2 last = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(last.J12218AC());
    }
}
