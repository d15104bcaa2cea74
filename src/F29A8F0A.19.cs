public partial class F29A8F0A
{
    private void ExecuteNor()
    {
        // The first AE0693AA call yields the right operand, so fetching the left one first would
        // swap the operands.
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        int leftBits = ~KB89A51C.AE0693AA().IBBB3532();
        int rightBits = ~right.IBBB3532();
        // ~a & ~b equals ~(a | b), the bitwise NOR.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(leftBits & rightBits));
    }

    private void ExecuteDivideDouble()
    {
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        double dividend = KB89A51C.AE0693AA().H21D4982();
        double divisor = right.H21D4982();
        // A zero divisor gives infinity or NaN, not an exception.
        KB89A51C.H80E5739(new F29A8F0A.B00EB423(dividend / divisor));
    }
}
