public partial class F29A8F0A
{
    private void F3319DBB()
    {
        KB89A51C.AE0693AA();
        // Fetches a PEAA23A2 via HD0F6727(0), after AE0693AA has run.
        PEAA23A2 local = KB89A51C.HD0F6727(0);
        // Hands that value's J12218AC result back to KB89A51C.
        KB89A51C.H80E5739(local.J12218AC());
    }
}
