public partial class F29A8F0A
{
    /// <summary>
    /// Reads a short from AD004B06 and hands it to KB89A51C.H80E5739 wrapped in F9011D30.
    /// </summary>
    private void PushInt16Constant()
    {
        short value = AD004B06.D9859B23();
        KB89A51C.H80E5739(new F29A8F0A.F9011D30(value));
    }

    private void Increment()
    {
        byte increment = 1;
        F29A8F0A.PEAA23A2 one = new F29A8F0A.LFA9FE92(increment);
        int top = KB89A51C.AE0693AA().IBBB3532();
        // The step of 1 is read through IBBB3532, the same call that reads top.
        int step = one.IBBB3532();
        // Plain int addition: in an unchecked context, int.MaxValue plus 1 wraps to int.MinValue.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(top + step));
    }
}
