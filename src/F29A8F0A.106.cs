public partial class F29A8F0A
{
    private void ApplyBinaryOperation()
    {
        // The first value taken becomes the right operand, the second the left.
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 left = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(F29A8F0A.C79FCF88.P50A38A5(left, right));
    }
}
