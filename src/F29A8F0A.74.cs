public partial class F29A8F0A
{
    private void I513A3BF()
    {
        PEAA23A2 left, right;
        // The first value fetched becomes the right operand, the second the left.
        right = KB89A51C.AE0693AA();
        left = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(BF3E65B1.G4301B9E(left, right));
    }
}
