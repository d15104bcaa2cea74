
public partial class F29A8F0A
{
    private void Nor()
    {
        // The second operand is fetched first, but AND does not depend on operand order.
        PEAA23A2 second = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~second.I70C8989();
        // ~a & ~b equals ~(a | b), a bitwise NOR, so 5 and 3 give ~7, which is -8.
        KB89A51C.H80E5739(new G430389D(left & right));
    }
}
