public partial class F29A8F0A
{
    /// <summary>
    /// Takes the source, then the value, from KB89A51C, and passes the value to HCA004A9 on a
    /// G22973B1 built from that source.
    /// </summary>
    private void CAADD426()
    {
        int operand = AD004B06.I0B3001D();
        PEAA23A2 constant = new D6292AA6(I6BBFA37(operand));
        PEAA23A2 source = KB89A51C.AE0693AA();
        PEAA23A2 target = new G22973B1(constant.O49ED917(), source);
        PEAA23A2 value = KB89A51C.AE0693AA();
        target.HCA004A9(value);
        // A third result is taken and discarded.
        KB89A51C.AE0693AA();
    }
}
