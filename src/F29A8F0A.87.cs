partial class F29A8F0A
{
    private void G4142893()
    {
        KB89A51C.H80E5739(new LFA9FE92(0));
        int operand = AD004B06.O0096E95();
        // The new object is discarded, so only its constructor's effects matter.
        _ = new BF3E65B1(operand);
    }
}
