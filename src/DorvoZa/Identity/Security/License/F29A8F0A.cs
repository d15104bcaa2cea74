
public partial class F29A8F0A
{
    /// <summary>
    /// Copies the entry at index -1 into slot 5, then builds a G22973B1 from the object resolved by
    /// I6BBFA37 and a copy of the entry at a stream-read index, and hands it the value from
    /// AE0693AA.
    /// </summary>
    private void B9B726B2()
    {
        short index = -1;
        PEAA23A2 value = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = value.J12218AC();
        index = 5;
        value = copy;
        KB89A51C.L89DBB34(index, value);
        index = AD004B06.I781F008();
        value = KB89A51C.HD0F6727(index);
        PEAA23A2 target = value.J12218AC();
        int token = AD004B06.D7B97530();
        value = new D6292AA6(I6BBFA37(token));
        PEAA23A2 result = new G22973B1(value.O49ED917(), target);
        value = KB89A51C.AE0693AA();
        result.HCA004A9(value);
    }

    private void O48C470A()
    {
        byte count = AD004B06.GD885A96();
        // Because the test comes after the decrement, a count of 0 wraps to 255 and the loop body
        // runs 256 times.
        do
        {
            short index = AD004B06.D5A301AF();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        int operand = AD004B06.H02728A5();
        PEAA23A2 operandValue = new BF3E65B1(operand);
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = operandValue.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(left + right);

        int notTop = ~KB89A51C.AE0693AA().IBBB3532();
        int notSum = ~sum.IBBB3532();
        // ~x & ~y equals ~(x | y), so the sign bit is set only when both the earlier value and the
        // sum are non-negative.
        PEAA23A2 masked = new BF3E65B1(notTop & notSum);

        byte shiftOperand = AD004B06.GD885A96();
        PEAA23A2 shiftValue = new LFA9FE92(shiftOperand);
        uint bits = masked.C52F8EA1();
        int shift = shiftValue.IBBB3532();
        // The int is shifted without sign extension, so with a shift of 31 the result is 1 when
        // both values were non-negative and 0 otherwise.
        PEAA23A2 shifted = new BF3E65B1((int)bits >>> (shift & 31));

        PEAA23A2 minusOne = new IB9D9A21((sbyte)-1);
        int shiftedBits = shifted.IBBB3532();
        int offset = minusOne.IBBB3532();
        // Adding -1 turns that shift-31 result into 0 or -1.
        KB89A51C.H80E5739(new BF3E65B1(shiftedBits + offset));

        short lastIndex = -1;
        PEAA23A2 lastLocal = KB89A51C.HD0F6727(lastIndex);
        KB89A51C.H80E5739(lastLocal.J12218AC());

        int constant = AD004B06.H02728A5();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        lastIndex = AD004B06.D5A301AF();
        lastLocal = KB89A51C.HD0F6727(lastIndex);
        KB89A51C.H80E5739(lastLocal.J12218AC());
    }

    private void K8BA182A()
    {
        PEAA23A2 value = KB89A51C.AE0693AA();
        PEAA23A2 source = value.AC13D431();
        int token = AD004B06.NF36CCA6();
        PEAA23A2 typeValue = new D6292AA6(I6BBFA37(token));
        // The cast throws InvalidCastException if O49ED917 returns something other than a Type.
        PEAA23A2 converted = source.A681AA88((System.Type)typeValue.O49ED917());
        short index = AD004B06.F31E7C28();
        KB89A51C.L89DBB34(index, converted);
        // The value returned here is discarded.
        KB89A51C.AE0693AA();
        short localIndex = 10;
        PEAA23A2 local = KB89A51C.HD0F6727(localIndex);
        KB89A51C.H80E5739(local.J12218AC());
    }
}
