public partial class F29A8F0A
{
    private void KD859C94()
    {
        int num13 = AD004B06.E49F0394();
        PEAA23A2 n = new D6292AA6(I6BBFA37(num13));
        PEAA23A2 k = KB89A51C.AE0693AA();
        // The explicit cast requires O49ED917's result to be a System.Type at runtime.
        KB89A51C.H80E5739(k.A681AA88((System.Type)n.O49ED917()));
    }
}
