public partial class F29A8F0A
{
    private void PushZeroAndResolvedOperand()
    {
        byte zero = 0;
        // The zero-byte entry goes in before the operand, which fixes their order.
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(zero));
        int operand = AD004B06.MA8FE9B1();
        // The operand passes through I6BBFA37 before it is wrapped.
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(operand)));
    }
}
