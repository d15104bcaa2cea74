using System;

public partial class F29A8F0A
{
    private void I30B3FAC()
    {
        short slot = AD004B06.D9859B23();
        PEAA23A2 value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());
        byte count = AD004B06.K117B20B();
        int left;
        int right;
        // The body runs before the test, so a count of 0 wraps the byte to 255 and loops 256
        // times, not zero.
        do
        {
            PEAA23A2 top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            // ~a | ~b equals ~(a & b), a NAND of the two popped values; a=6, b=3 gives ~2 = -3.
            KB89A51C.H80E5739(new BF3E65B1(left | right));
            count--;
        }
        while (count != 0);

        slot = -1;
        value = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = value.J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        // ~a & ~b equals ~(a | b), a NOR of the popped value and the slot copy.
        PEAA23A2 masked = new BF3E65B1(left & right);
        right = KB89A51C.AE0693AA().IBBB3532();
        left = masked.IBBB3532();
        // The next popped value is added to the NOR result, and the total is stored back into slot
        // -1.
        PEAA23A2 sum = new BF3E65B1(right + left);
        KB89A51C.L89DBB34(slot, sum);

        int token = AD004B06.MA8FE9B1();
        PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
        PEAA23A2 target = new E189C284(resolved.O49ED917(), this);
        target.HCA004A9(KB89A51C.AE0693AA());
    }

    private void M4B16E34()
    {
        int token = AD004B06.NF36CCA6();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(token)));
    }

    private void G5AFD39D()
    {
        short slot = 8;
        PEAA23A2 value = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(value.J12218AC());
        byte count = AD004B06.L4353F8E();
        int token;
        // Also a do-while, so a count of 0 runs 256 conversions.
        do
        {
            token = AD004B06.B60820A5();
            PEAA23A2 type = new D6292AA6(I6BBFA37(token));
            PEAA23A2 target = KB89A51C.AE0693AA();
            KB89A51C.H80E5739(target.A681AA88((Type)type.O49ED917()));
            count--;
        }
        while (count != 0);

        KB89A51C.H80E5739(new LFA9FE92((byte)0));
        token = AD004B06.B60820A5();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(token)));
    }
}
