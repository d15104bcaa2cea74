using System;


public partial class F29A8F0A
{
    private void MB8E0DAB()
    {
        short index = AD004B06.IA839A2A();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);
        int constant = AD004B06.H789B4B9();
        KB89A51C.H80E5739(new BF3E65B1(constant));
        byte count = AD004B06.MC8B1930();
        // With a do-while loop the body runs at least once. A count of 0 wraps the byte to 255
        // after the first pass, so the loop runs 256 times.
        do
        {
            index = AD004B06.IA839A2A();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);
        // The top of the stack is the right operand. The left operand sits beneath it and is
        // popped next.
        PEAA23A2 right = KB89A51C.AE0693AA();
        int leftBits = ~KB89A51C.AE0693AA().IBBB3532();
        int rightBits = ~right.IBBB3532();
        // ~a & ~b equals ~(a | b), so this pushes the bitwise NOR of the two integers.
        KB89A51C.H80E5739(new BF3E65B1(leftBits & rightBits));
        index = AD004B06.IA839A2A();
        value = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = value.J12218AC();
        leftBits = ~KB89A51C.AE0693AA().IBBB3532();
        rightBits = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(leftBits & rightBits));
        value = KB89A51C.HD0F6727(-2);
        KB89A51C.H80E5739(value.J12218AC());
    }

    private void E29A1C8E()
    {
        long constant = AD004B06.CE3DCBBB();
        KB89A51C.H80E5739(new G430389D(constant));
        short index = AD004B06.K42FE93E();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        PEAA23A2 copy = local.J12218AC();
        long leftBits = ~KB89A51C.AE0693AA().I70C8989();
        long rightBits = ~copy.I70C8989();
        // ~a | ~b equals ~(a & b), so this pushes the 64-bit NAND of the popped value and the
        // local.
        KB89A51C.H80E5739(new G430389D(leftBits | rightBits));
    }

    private void C2AD5182()
    {
        // The target is on top of the stack. Only its type is used, and the value beneath it is
        // the one converted.
        PEAA23A2 target = KB89A51C.AE0693AA();
        PEAA23A2 source = KB89A51C.AE0693AA();
        PEAA23A2 converted = source.A681AA88((Type)target.O49ED917());
        short index = AD004B06.G3B02E80();
        KB89A51C.L89DBB34(index, converted);
        byte raw = AD004B06.I0B8C49A();
        PEAA23A2 byteValue = new LFA9FE92(raw);
        int token = AD004B06.O0096E95();
        PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
        PEAA23A2 result = byteValue.A681AA88((Type)resolved.O49ED917());
        index = AD004B06.G3B02E80();
        KB89A51C.L89DBB34(index, result);
    }

    private void PA3FE5BF()
    {
        KB89A51C.AE0693AA();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(-3, value);
    }
}
