using System;

public partial class F29A8F0A
{
    private void NE9DA597()
    {
        byte count = AD004B06.P125C2B0();
        // do-while runs the body before testing, so a count byte of 0 wraps to 255 and copies 255
        // values, not none.
        do
        {
            short index = AD004B06.F31E7C28();
            PEAA23A2 value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 target = KB89A51C.AE0693AA();
        PEAA23A2 receiver = target.AC13D431();
        int token = AD004B06.NF36CCA6();
        PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
        // The token must resolve to a Type, otherwise the cast throws InvalidCastException.
        KB89A51C.H80E5739(receiver.A681AA88((Type)resolved.O49ED917()));

        count = AD004B06.P125C2B0();
        do
        {
            short index = AD004B06.F31E7C28();
            PEAA23A2 value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        // ~a | ~b equals ~(a & b), so this pushes the NAND of the two popped values.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        PEAA23A2 stored = KB89A51C.HD0F6727(-2);
        KB89A51C.H80E5739(stored.J12218AC());
        PEAA23A2 copy = KB89A51C.HD0F6727(-2).J12218AC();
        left = KB89A51C.AE0693AA().IBBB3532();
        right = copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));
    }

    private void M415D529()
    {
        int left = AD004B06.H02728A5();
        PEAA23A2 operand = new BF3E65B1(left);
        left = KB89A51C.AE0693AA().IBBB3532();
        int right = operand.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(left + right);

        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~sum.IBBB3532();
        // ~a & ~b equals ~(a | b), the NOR of the popped value and the sum.
        PEAA23A2 combined = new BF3E65B1(left & right);

        byte shiftAmount = AD004B06.GD885A96();
        PEAA23A2 shift = new LFA9FE92(shiftAmount);
        uint bits = combined.C52F8EA1();
        right = shift.IBBB3532();
        // >>> fills with zeros and C# uses only the low five bits of the count, so 0x80000000 >>>
        // 36 gives 0x08000000.
        PEAA23A2 shifted = new BF3E65B1((int)bits >>> right);

        short index = AD004B06.D5A301AF();
        KB89A51C.L89DBB34(index, shifted);

        operand = new IB9D9A21(-1);
        left = KB89A51C.AE0693AA().IBBB3532();
        right = operand.IBBB3532();
        // Adding -1 decrements the popped value.
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        index = AD004B06.D5A301AF();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());

        left = AD004B06.H02728A5();
        KB89A51C.H80E5739(new BF3E65B1(left));

        PEAA23A2 copy = KB89A51C.HD0F6727(-1).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        byte count = AD004B06.GD885A96();
        do
        {
            index = AD004B06.D5A301AF();
            PEAA23A2 value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~top.IBBB3532();
        operand = new BF3E65B1(right | left);

        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~operand.IBBB3532();
        // NOR of the next popped value with the NAND above.
        KB89A51C.H80E5739(new BF3E65B1(left & right));
    }
}
