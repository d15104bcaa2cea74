using System;

public partial class F29A8F0A
{
    private void B0B1FDB0()
    {
        PEAA23A2 shiftValue = KB89A51C.AE0693AA();
        uint shifted = KB89A51C.AE0693AA().C52F8EA1();
        int shiftCount = shiftValue.IBBB3532();
        // The shift count is masked to its low five bits, so a count of 33 shifts by 1. The shift
        // is unsigned, so the vacated high bits fill with zeros.
        PEAA23A2 result = new BF3E65B1((int)(shifted >> (shiftCount & 31)));

        short index = AD004B06.D5A301AF();
        KB89A51C.L89DBB34(index, result);

        byte count = AD004B06.GD885A96();
        // The loop is do-while, so the body runs at least once. A count byte of 0 wraps to 255 on
        // the first decrement, giving 256 iterations.
        do
        {
            index = AD004B06.D5A301AF();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        // The right operand is on top of the stack, so it is popped before the left one.
        PEAA23A2 right = KB89A51C.AE0693AA();
        int notLeft = ~KB89A51C.AE0693AA().IBBB3532();
        int notRight = ~right.IBBB3532();
        // ~a & ~b equals ~(a | b). For example, a=0b01 and b=0b10 give ~0b11.
        KB89A51C.H80E5739(new BF3E65B1(notLeft & notRight));

        count = AD004B06.GD885A96();
        do
        {
            index = AD004B06.D5A301AF();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        right = KB89A51C.AE0693AA();
        notLeft = ~KB89A51C.AE0693AA().IBBB3532();
        notRight = ~right.IBBB3532();
        // ~a | ~b equals ~(a & b).
        result = new BF3E65B1(notLeft | notRight);

        notLeft = ~KB89A51C.AE0693AA().IBBB3532();
        notRight = ~result.IBBB3532();
        // This combines the popped value with the previous result through the same NOR form.
        KB89A51C.H80E5739(new BF3E65B1(notLeft & notRight));

        index = AD004B06.D5A301AF();
        PEAA23A2 last = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(last.J12218AC());
    }

    private void D81B7E84()
    {
        PEAA23A2 typeValue = KB89A51C.AE0693AA();
        PEAA23A2 value = KB89A51C.AE0693AA();
        // The type is on top of the stack and is popped before the value it converts.
        PEAA23A2 converted = value.A681AA88((Type)typeValue.O49ED917());

        short index = AD004B06.IA839A2A();
        KB89A51C.L89DBB34(index, converted);

        int token = AD004B06.H789B4B9();
        PEAA23A2 tokenValue = new D6292AA6(I6BBFA37(token));
        // The resolved token always goes to slot 4, whatever index was read above.
        KB89A51C.L89DBB34(4, tokenValue);
    }

    private void AF95173D()
    {
        PEAA23A2 local = KB89A51C.HD0F6727(7);
        KB89A51C.H80E5739(local.J12218AC());

        KB89A51C.H80E5739(new IB9D9A21((sbyte)-2));

        local = KB89A51C.HD0F6727(-2);
        KB89A51C.H80E5739(local.J12218AC());
    }

    private void O1223EB4()
    {
        PEAA23A2 target = KB89A51C.AE0693AA();
        PEAA23A2 value = KB89A51C.AE0693AA();
        target.HCA004A9(value);

        int token = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(token)));

        short index = AD004B06.H3AEFF83();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());

        token = AD004B06.NA1F7235();
        value = new D6292AA6(I6BBFA37(token));
        KB89A51C.H80E5739(new E189C284(value.O49ED917(), this));
    }

    private void LD8A0288()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);

        // This pops a value and discards it to keep the stack balanced for the copy loop.
        KB89A51C.AE0693AA();

        byte count = AD004B06.MC8B1930();
        do
        {
            index = AD004B06.IA839A2A();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);
    }
}
