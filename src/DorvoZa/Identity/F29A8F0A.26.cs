/*
 * Converts a read byte operand to a token-resolved type for KB89A51C.L89DBB34 at index 0, then
 * converts a zero byte to a second resolved type for KB89A51C.H80E5739.
 */
using System;


public partial class F29A8F0A
{
    private void StoreConvertedOperandAndPushConvertedZero()
    {
        byte operand = AD004B06.GE12518A();
        PEAA23A2 operandValue = new LFA9FE92(operand);
        int typeToken = AD004B06.E49F0394();
        PEAA23A2 typeValue = new D6292AA6(I6BBFA37(typeToken));
        PEAA23A2 converted = operandValue.A681AA88((Type)typeValue.O49ED917());
        short localIndex = 0;
        KB89A51C.L89DBB34(localIndex, converted);

        operand = 0;
        PEAA23A2 zeroValue = new LFA9FE92(operand);
        // A fresh token is read here, so the zero's type can differ from the first value's.
        typeToken = AD004B06.E49F0394();
        typeValue = new D6292AA6(I6BBFA37(typeToken));
        KB89A51C.H80E5739(zeroValue.A681AA88((Type)typeValue.O49ED917()));
    }
}
