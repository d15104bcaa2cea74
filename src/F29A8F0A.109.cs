using System;

public partial class F29A8F0A
{
    /// <summary>
    /// Pops the value first and then the target type, so the type must be pushed last. It stores
    /// the converted value into the local slot named by the next operand.
    /// </summary>
    private void ConvertAndStoreLocals()
    {
        PEAA23A2 typeSource = KB89A51C.AE0693AA();
        PEAA23A2 value = KB89A51C.AE0693AA();
        PEAA23A2 converted = value.A681AA88((Type)typeSource.O49ED917());
        short index = AD004B06.IA839A2A();
        KB89A51C.L89DBB34(index, converted);

        // Second step: a zero byte converted to the type from the metadata token initializes
        // another local slot.
        PEAA23A2 defaultValue = new LFA9FE92(default(byte));
        int token = AD004B06.H789B4B9();
        PEAA23A2 typeHolder = new D6292AA6(I6BBFA37(token));
        PEAA23A2 initialized = defaultValue.A681AA88((Type)typeHolder.O49ED917());
        index = AD004B06.IA839A2A();
        KB89A51C.L89DBB34(index, initialized);
    }

    private void CopyTopAndLoadLocal()
    {
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(value.AC13D431());
        byte operand = AD004B06.K6333086();
        KB89A51C.H80E5739(new LFA9FE92(operand));
        PEAA23A2 local = KB89A51C.HD0F6727(10);
        KB89A51C.H80E5739(local.J12218AC());
    }

    private void ApplyInt32BinaryOperation()
    {
        // The right operand sits on top of the stack, so it is popped before the left.
        PEAA23A2 right = KB89A51C.AE0693AA();
        PEAA23A2 left = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(BF3E65B1.D695B49C(left, right));
    }
}
