public partial class F29A8F0A
{
    private void A6BD75A4()
    {
        // Each operand comes from its own AE0693AA call.
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        F29A8F0A.PEAA23A2 second = KB89A51C.AE0693AA();
        // Any value HCA004A9 returns is ignored here.
        first.HCA004A9(second);
    }
}
