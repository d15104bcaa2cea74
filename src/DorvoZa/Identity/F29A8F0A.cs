
public partial class F29A8F0A
{
    private void P91B6E95()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        // Right is popped before left, so operands leave the stack in reverse push order; ~a | ~b
        // is NAND of the two values.
        int leftInverted = ~KB89A51C.AE0693AA().IBBB3532(), rightInverted = ~right.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(leftInverted | rightInverted));
        // Slot -1 is read and its copy is pushed, so the NAND result is left on the stack twice.
        PEAA23A2 top = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(top.J12218AC());
    }

    private void D2377DBD()
    {
        short sourceIndex = AD004B06.I781F008();
        PEAA23A2 source = KB89A51C.HD0F6727(sourceIndex);
        PEAA23A2 copy = source.J12218AC();
        short targetIndex = AD004B06.I781F008();
        KB89A51C.L89DBB34(targetIndex, copy);
        int intOperand = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(intOperand));
        byte byteOperand = AD004B06.D82837BB();
        // Casting to sbyte sign-extends the byte, so 0xFF is pushed as -1, not 255.
        KB89A51C.H80E5739(new IB9D9A21((sbyte)byteOperand));
        int lastOperand = AD004B06.D7B97530();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(lastOperand)));
    }

    private void A29DF5B7()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        PEAA23A2 left = KB89A51C.AE0693AA();
        // When H3B3322F is 4 the 32-bit reading is used; otherwise the 64-bit one.
        long leftValue = PEAA23A2.H3B3322F == 4 ? left.IBBB3532() : left.I70C8989();
        long rightValue = PEAA23A2.H3B3322F == 4 ? right.IBBB3532() : right.I70C8989();
        // Zero stays as the code for left greater than right.
        int result = 0;
        if (leftValue == rightValue)
        {
            result = 1411350314;
        }
        else if (leftValue < rightValue)
        {
            result = -903202039;
        }
        KB89A51C.H80E5739(new BF3E65B1(result));
    }

    private void LFA6EA3E()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        PEAA23A2 left = KB89A51C.AE0693AA();
        // Both sides are read unsigned, so a value with the high bit set compares as larger than
        // any value without it.
        ulong leftValue = PEAA23A2.H3B3322F == 4 ? left.C52F8EA1() : left.H802258D();
        ulong rightValue = PEAA23A2.H3B3322F == 4 ? right.C52F8EA1() : right.H802258D();
        int result = 0;
        if (leftValue == rightValue)
        {
            result = -559264894;
        }
        else if (leftValue < rightValue)
        {
            result = -466428027;
        }
        KB89A51C.H80E5739(new BF3E65B1(result));
    }

    private void CF167410()
    {
        byte operand = AD004B06.K6333086();
        PEAA23A2 shift = new LFA9FE92(operand);
        uint value = KB89A51C.AE0693AA().C52F8EA1();
        int count = shift.IBBB3532();
        // The count is masked to 0–31, so an immediate of 33 shifts by 1; >>> fills with zeros.
        KB89A51C.H80E5739(new BF3E65B1((int)value >>> (count & 31)));
    }

    private void A48F628D()
    {
        byte operand = AD004B06.K6333086();
        PEAA23A2 mask = new LFA9FE92(operand);
        int valueInverted = ~KB89A51C.AE0693AA().IBBB3532();
        int maskInverted = ~mask.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(valueInverted | maskInverted));
        PEAA23A2 top = KB89A51C.HD0F6727(-1);
        PEAA23A2 copy = top.J12218AC();
        // This pops the NAND just pushed, and copy holds the same value, so ~n & ~n gives ~n,
        // which is value AND mask.
        int otherInverted = ~KB89A51C.AE0693AA().IBBB3532();
        int copyInverted = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(otherInverted & copyInverted));
        top = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(top.J12218AC());
    }
}
