using System;

public partial class F29A8F0A
{
    private void StoreAndConvertBatch()
    {
        short slot = AD004B06.J72AFA1E();
        PEAA23A2 stored = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(slot, stored);

        byte remaining = AD004B06.GE12518A();
        // A do-while runs at least once, so a count byte of 0 wraps to 255 and gives 256 passes.
        do
        {
            int typeToken = AD004B06.E49F0394();
            PEAA23A2 typeValue = new D6292AA6(I6BBFA37(typeToken));
            PEAA23A2 item = KB89A51C.AE0693AA();
            KB89A51C.H80E5739(item.A681AA88((Type)typeValue.O49ED917()));
            remaining--;
        }
        while (remaining != 0);

        byte operand = AD004B06.GE12518A();
        PEAA23A2 operandValue = new LFA9FE92(operand);
        int targetToken = AD004B06.E49F0394();
        PEAA23A2 targetType = new D6292AA6(I6BBFA37(targetToken));
        PEAA23A2 target = new E189C284(targetType.O49ED917(), this);
        target.HCA004A9(operandValue);
    }

    private void CombineInt64Batch()
    {
        byte remaining = AD004B06.D82837BB();
        do
        {
            // The right operand is popped first because it is on top; the left operand lies
            // beneath it.
            PEAA23A2 right = KB89A51C.AE0693AA();
            // ~left & ~right equals ~(left | right), a NOR; for example, 0b1100 and 0b1010 keep
            // only the bits clear in both, giving ~0b1110.
            long invertedLeft = ~KB89A51C.AE0693AA().I70C8989();
            long invertedRight = ~right.I70C8989();
            KB89A51C.H80E5739(new G430389D(invertedLeft & invertedRight));

            short index = AD004B06.I781F008();
            PEAA23A2 entry = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(entry.J12218AC());
            remaining--;
        }
        while (remaining != 0);

        PEAA23A2 last = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long inverted = ~last.I70C8989();
        // ~left | ~right equals ~(left & right), a NAND.
        KB89A51C.H80E5739(new G430389D(left | inverted));
        KB89A51C.H80E5739(new LFA9FE92((byte)1));
    }

    private void CopyTopToSlot()
    {
        // The top entry is copied rather than popped, so it stays on the stack.
        PEAA23A2 top = KB89A51C.HD0F6727(-1);
        PEAA23A2 copy = top.J12218AC();
        short slot = AD004B06.J72AFA1E();
        KB89A51C.L89DBB34(slot, copy);
    }

    private void DuplicateAndCombineInt32()
    {
        PEAA23A2 top = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(top.J12218AC());

        int immediate = AD004B06.O0096E95();
        KB89A51C.H80E5739(new BF3E65B1(immediate));

        short index = AD004B06.G3B02E80();
        PEAA23A2 entry = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = entry.J12218AC();

        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));
    }

    private void CombineInt32Values()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        int invertedLeft = ~KB89A51C.AE0693AA().IBBB3532();
        int invertedRight = ~right.IBBB3532();
        // This NAND result is inverted again at line 91, so the pushed value is ~next & (left &
        // right).
        PEAA23A2 combined = new BF3E65B1(invertedLeft | invertedRight);

        int next = ~KB89A51C.AE0693AA().IBBB3532();
        int mask = ~combined.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(next & mask));

        short index = AD004B06.I781F008();
        PEAA23A2 entry = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(entry.J12218AC());

        // -3 is counted from the top after the two pushes above.
        PEAA23A2 lower = KB89A51C.HD0F6727(-3);
        KB89A51C.H80E5739(lower.J12218AC());
    }

    private void AddMaskShiftInt32()
    {
        int immediate = AD004B06.E49F0394();
        PEAA23A2 immediateValue = new BF3E65B1(immediate);

        int top = KB89A51C.AE0693AA().IBBB3532();
        int addend = immediateValue.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(top + addend);

        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~sum.IBBB3532();
        // This is a NOR of the value popped second and the sum.
        PEAA23A2 masked = new BF3E65B1(left & right);

        byte shift = AD004B06.GE12518A();
        PEAA23A2 shiftValue = new LFA9FE92(shift);

        uint bits = masked.C52F8EA1();
        int count = shiftValue.IBBB3532();
        // >>> is a logical shift, so the sign bit is not copied; for example, 0x80000000 >>> 31
        // gives 1. The count is masked to 0..31.
        KB89A51C.H80E5739(new BF3E65B1((int)bits >>> (count & 31)));
    }

    private void PushDouble()
    {
        long bits = AD004B06.O0BB4A92();
        // The bits are reinterpreted, not converted; for example, 0x3FF0000000000000 gives 1.0.
        KB89A51C.H80E5739(new B00EB423(BitConverter.Int64BitsToDouble(bits)));
    }
}
