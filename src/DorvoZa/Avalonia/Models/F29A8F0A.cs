
public partial class F29A8F0A
{
    private void C3AA9DB8()
    {
        PEAA23A2 second = KB89A51C.AE0693AA();
        // ~a & ~b equals ~(a | b), a NOR of the two popped values. For example, 5 and 3 give ~7,
        // which is -8.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~second.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left & right);
        // This pops a third value and adds the NOR result to it. The int addition wraps on
        // overflow unless the build enables checked arithmetic.
        left = KB89A51C.AE0693AA().IBBB3532();
        right = combined.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left + right));

        short index = AD004B06.J72AFA1E();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        // Work on a copy so the local slot itself is not changed.
        PEAA23A2 copy = local.J12218AC();
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right & left));

        local = KB89A51C.HD0F6727(-1);
        copy = local.J12218AC();
        int operand = AD004B06.E49F0394();
        PEAA23A2 operandValue = new BF3E65B1(operand);
        left = copy.IBBB3532();
        right = operandValue.IBBB3532();
        // The local at index -1 plus the operand; the sum is NORed with the next popped value.
        PEAA23A2 sum = new BF3E65B1(left + right);
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~sum.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right & left));

        byte value = AD004B06.GE12518A();
        KB89A51C.H80E5739(new LFA9FE92(value));
    }

    private void L73D04B3()
    {
        short index = AD004B06.H3AEFF83();
        PEAA23A2 value = KB89A51C.AE0693AA();
        // The popped value goes into the slot, and a byte 0 is pushed after it.
        KB89A51C.L89DBB34(index, value);
        KB89A51C.H80E5739(new LFA9FE92((byte)0));
        int operand = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }

    private void K38A6B11()
    {
        short index = AD004B06.G3B02E80();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);
        // The popped value is discarded, leaving the stack one shorter.
        KB89A51C.AE0693AA();
        value = KB89A51C.HD0F6727(1);
        KB89A51C.H80E5739(value.J12218AC());
        index = AD004B06.G3B02E80();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void D786D1A0()
    {
        short index = AD004B06.G3B02E80();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);
        KB89A51C.AE0693AA();
    }

    private void OC3CCD91()
    {
        short index = AD004B06.J72AFA1E();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);
        KB89A51C.AE0693AA();

        value = KB89A51C.HD0F6727(24);
        PEAA23A2 copy = value.J12218AC();
        int operand = AD004B06.E49F0394();
        value = new D6292AA6(I6BBFA37(operand));
        value = new G22973B1(value.O49ED917(), copy);
        // The combined value is stored in fixed slot 15, not in a slot read from the stream.
        KB89A51C.L89DBB34(15, value.AC13D431());

        index = AD004B06.J72AFA1E();
        value = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(value.J12218AC());
        operand = AD004B06.E49F0394();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }
}
