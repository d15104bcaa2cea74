public partial class F29A8F0A
{
    /// <summary>
    /// Pushes a stored value and a byte operand, then a run of stored values.
    /// Combines the top two values with a NOR and pushes a second run of stored values.
    /// Adds the top two values and finally pushes two more stored values.
    /// </summary>
    private void ExecuteLoadNorAddSequence()
    {
        short index = 3;
        F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        byte operand = AD004B06.GD885A96();
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));

        byte count = AD004B06.GD885A96();
        // A count of 0 does not skip the loop: the body runs once, the byte wraps to 255, and 256
        // values are pushed in total.
        do
        {
            index = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        // The first pop is the right-hand operand, so it is saved before the second pop. ~a & ~b
        // gives the NOR of the two.
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        count = AD004B06.GD885A96();
        // Same wrap rule as above: a count of 0 means 256 iterations.
        do
        {
            index = AD004B06.D5A301AF();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        top = KB89A51C.AE0693AA();
        left = KB89A51C.AE0693AA().IBBB3532();
        right = top.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));

        index = -1;
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        index = AD004B06.D5A301AF();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
    }

    /// <summary>
    /// Converts the top value to a 64-bit integer and pushes it together with
    /// a status that is non-zero when the value lies outside the Int64 range.
    /// </summary>
    private void ConvertToInt64Checked()
    {
        double value = KB89A51C.AE0693AA().H21D4982();
        // The lower bound is the first double below -2^63, so -2^63 itself passes, while 2^63
        // fails because the upper test is strict. NaN fails both tests and gets the non-zero
        // status. The cast runs either way, so an out-of-range result is still pushed.
        int status = value > -9.223372036854778e+18 && value < 9.223372036854776e+18 ? 0 : 0x29BAE620;
        KB89A51C.H80E5739(new F29A8F0A.I8028D26(new F29A8F0A.G430389D((long)value), status));
    }

    /// <summary>
    /// Shifts a value right (unsigned), pushes a flag, combines the top value with a
    /// stored value, pushes a run of stored values and combines the results.
    /// </summary>
    private void ExecuteShiftNorSequence()
    {
        F29A8F0A.PEAA23A2 shift = KB89A51C.AE0693AA();
        uint operand = KB89A51C.AE0693AA().C52F8EA1();
        int amount = shift.IBBB3532();
        // The first pop is the shift amount and the second is the value. C# uses only the low 5
        // bits of the amount, so 33 shifts by 1.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)operand >>> amount));

        byte flag = 1;
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(flag));

        short index = -1;
        F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(index);
        F29A8F0A.PEAA23A2 copy = value.J12218AC();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        byte remaining = AD004B06.K117B20B();
        // A remaining count of 0 wraps and loops 256 times.
        do
        {
            index = AD004B06.D9859B23();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            remaining--;
        }
        while (remaining != 0);

        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        // ~a | ~b is the NAND of the two. It is kept off the stack and NORed with the next popped
        // value.
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(left | right);

        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~combined.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
    }

    /// <summary>
    /// Combines the top two values with a NOR, then combines the result
    /// with a stored value the same way.
    /// </summary>
    private void ExecuteNorLoadNor()
    {
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        short index = AD004B06.D5A301AF();
        F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(index);
        // The copy, not the stored value itself, goes into the NOR.
        F29A8F0A.PEAA23A2 copy = value.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
    }
}
