public partial class F29A8F0A
{
    #region --Methods--

    #region Private Methods

    private void F62DB298()
    {
        // The first value taken from KB89A51C becomes the right operand and the second becomes the
        // left, so swapping these two lines reverses the operands given to M91D4084.
        F29A8F0A.PEAA23A2 right = this.KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 left = this.KB89A51C.AE0693AA();
        this.KB89A51C.H80E5739(F29A8F0A.BF3E65B1.M91D4084(left, right));
    }

    private void G80E59A2()
    {
        // The right operand is taken before the left, as in F62DB298.
        F29A8F0A.PEAA23A2 right = this.KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 left = this.KB89A51C.AE0693AA();
        this.KB89A51C.H80E5739(F29A8F0A.BF3E65B1.A8162FB2(left, right));
    }

    private void A9063F31()
    {
        // The index is read from AD004B06 before the value is taken from KB89A51C.
        short index = this.AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 value = this.KB89A51C.AE0693AA();
        this.KB89A51C.L89DBB34(index, value);
    }

    private void EC06130B()
    {
        F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
        float left = this.KB89A51C.AE0693AA().MB80F804();
        float right = top.MB80F804();
        // Stays 0 when left is greater, or when either value is NaN, because both float
        // comparisons are then false.
        int result = 0;
        if (left == right)
        {
            result = -771377244;
        }
        else if (left < right)
        {
            result = 1738949138;
        }

        this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(result));
    }

    #endregion

    #endregion
}
