using System;


public partial class F29A8F0A
{
    private void K611410A()
    {
        var stored = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-1, stored);
        var width = AD004B06.K6333086();
        var operand = new IB9D9A21((sbyte)width);
        var left = KB89A51C.AE0693AA().IBBB3532();
        var right = operand.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        var first = KB89A51C.HD0F6727(-1).J12218AC();
        var immediate = new BF3E65B1(AD004B06.I0B3001D());
        // Complementing both sides before OR yields ~(first & immediate), an AND followed by NOT.
        left = ~first.IBBB3532();
        right = ~immediate.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        var second = KB89A51C.HD0F6727(-1).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~second.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        KB89A51C.H80E5739(new BF3E65B1(AD004B06.I0B3001D()));

        var count = AD004B06.K6333086();
        // The body runs before the test, so at least one slot is always copied, even when the
        // count read is zero.
        do
        {
            var index = AD004B06.K42FE93E();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        }
        while (count != 0);

        var top = KB89A51C.AE0693AA();
        // Complementing both sides before AND yields ~(a | b), an OR followed by NOT.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        var third = KB89A51C.HD0F6727(-1).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~third.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        var slot = AD004B06.K42FE93E();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(slot).J12218AC());
        slot = AD004B06.K42FE93E();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(slot).J12218AC());
    }

    private void A4904F0F()
    {
        // The type comes off the top of the stack and the value to convert sits beneath it, so
        // these two pops must stay in this order.
        var typeSource = KB89A51C.AE0693AA();
        var target = KB89A51C.AE0693AA();
        var converted = target.A681AA88((Type)typeSource.O49ED917());
        KB89A51C.L89DBB34(4, converted);
        // This pops one more entry and discards the result.
        KB89A51C.AE0693AA();
    }
}
