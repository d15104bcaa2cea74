/*
 * Each method takes operands from KB89A51C.AE0693AA calls, KB89A51C.HD0F6727 slots or AD004B06
 * reads, combines them, and passes the result to KB89A51C.H80E5739, or once to L89DBB34. Integer
 * results are wrapped in BF3E65B1, doubles in B00EB423 and bytes in LFA9FE92. Bit operations are
 * written in De Morgan form: ~a | ~b gives ~(a & b), and ~a & ~b gives ~(a | b).
 */
using System;

public partial class F29A8F0A
{
    private void N68A93B3()
    {
        // The first AE0693AA call supplies the right operand and the second supplies the left, so
        // swapping these lines would reverse the comparison.
        PEAA23A2 right = KB89A51C.AE0693AA();
        double leftValue = KB89A51C.AE0693AA().H21D4982();
        double rightValue = right.H21D4982();
        // Stays 0 when left is greater, and also when either value is NaN, because both
        // comparisons are then false.
        int result = 0;
        if (leftValue == rightValue)
        {
            result = -276648179;
        }
        else if (leftValue < rightValue)
        {
            result = -233203165;
        }

        KB89A51C.H80E5739(new BF3E65B1(result));
    }

    private void IC07A6AC()
    {
        long bits = AD004B06.CE3DCBBB();
        // Reinterprets the bit pattern instead of converting the number, so bits
        // 0x3FF0000000000000 give 1.0, not about 4.6e18.
        KB89A51C.H80E5739(new B00EB423(BitConverter.Int64BitsToDouble(bits)));
    }

    private void D70ED80C()
    {
        int index = AD004B06.NA1F7235();
        PEAA23A2 created = new D6292AA6(I6BBFA37(index));
        object current = KB89A51C.AE0693AA().O49ED917();
        object expected = created.O49ED917();
        int result;
        // == on object compares references, so equal values held in distinct objects give 0 when
        // current is non-null. 916860513 occurs only when current is null and expected is not.
        if (current == expected)
        {
            result = -818218192;
        }
        else if (current != null)
        {
            result = 0;
        }
        else
        {
            result = 916860513;
        }

        KB89A51C.H80E5739(new BF3E65B1(result));
        // This byte is read and passed on whatever the comparison gave.
        byte value = AD004B06.PB8154AE();
        KB89A51C.H80E5739(new LFA9FE92(value));
    }

    private void M386050C()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        // For 6 and 3 this gives ~(6 & 3) = ~2 = -3.
        int second = ~KB89A51C.AE0693AA().IBBB3532();
        int first = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(second | first));

        short localIndex = AD004B06.K42FE93E();
        PEAA23A2 local = KB89A51C.HD0F6727(localIndex);
        PEAA23A2 localValue = local.J12218AC();
        second = ~KB89A51C.AE0693AA().IBBB3532();
        first = ~localValue.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(second | first));

        int constant = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        localIndex = AD004B06.K42FE93E();
        local = KB89A51C.HD0F6727(localIndex);
        KB89A51C.H80E5739(local.J12218AC());

        // Slot -1 is fixed here rather than read from AD004B06.
        localIndex = -1;
        local = KB89A51C.HD0F6727(localIndex);
        KB89A51C.H80E5739(local.J12218AC());
    }

    private void P9951517()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int second = ~KB89A51C.AE0693AA().IBBB3532();
        int first = ~top.IBBB3532();
        // For 6 and 3 this gives ~(6 | 3) = ~7 = -8.
        PEAA23A2 result = new BF3E65B1(second & first);
        short slot = -4;
        // The result goes to slot -4 through L89DBB34 instead of through H80E5739.
        KB89A51C.L89DBB34(slot, result);
    }

    private void O1037EB9()
    {
        PEAA23A2 one = new LFA9FE92(1);
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~one.IBBB3532();
        // Equals ~(x & 1), so the result is -1 when x is even and -2 when x is odd.
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        short localIndex = AD004B06.K42FE93E();
        PEAA23A2 local = KB89A51C.HD0F6727(localIndex);
        PEAA23A2 localValue = local.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~localValue.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        localIndex = -1;
        local = KB89A51C.HD0F6727(localIndex);
        localValue = local.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~localValue.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(right | left);
        PEAA23A2 increment = new LFA9FE92(1);
        // Adding 1 to ~(a & b) gives -(a & b) in two's complement. For a & b = 5, ~5 = -6, and -6
        // + 1 = -5.
        left = combined.IBBB3532();
        right = increment.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        localIndex = AD004B06.K42FE93E();
        local = KB89A51C.HD0F6727(localIndex);
        localValue = local.J12218AC();
        right = AD004B06.I0B3001D();
        PEAA23A2 constant = new BF3E65B1(right);
        right = ~localValue.IBBB3532();
        left = ~constant.IBBB3532();
        // Equals ~(slot value & constant).
        KB89A51C.H80E5739(new BF3E65B1(right | left));

        localIndex = AD004B06.K42FE93E();
        local = KB89A51C.HD0F6727(localIndex);
        localValue = local.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~localValue.IBBB3532();
        // Equals ~(stack value | slot value).
        KB89A51C.H80E5739(new BF3E65B1(right & left));
    }
}
