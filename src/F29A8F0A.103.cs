public partial class F29A8F0A
{
    private void NegateTop()
    {
        F29A8F0A.PEAA23A2 value = KB89A51C.AE0693AA();
        // Negates H21D4982's result and passes it to H80E5739 as a new B00EB423.
        KB89A51C.H80E5739(new F29A8F0A.B00EB423(-value.H21D4982()));
    }
}
