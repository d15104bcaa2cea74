public partial class F29A8F0A
{
    private void AC1E2CB6()
    {
        long second = default(long), first = default(long);
        byte c = 4;
        // With c = 4 this evaluates (327952664 - 21101034) % 4 = 2, so the branch always runs.
        if ((short)((uint)(327952664 - (337616549 >> c)) % (uint)(sbyte)c) != 0)
        {
            PEAA23A2 popped = KB89A51C.AE0693AA();
            first = ~KB89A51C.AE0693AA().I70C8989();
            second = ~popped.I70C8989();
            c = (byte)((sbyte)(-175603417 >>> c) ^ (int)(2030096898u | (uint)c / (uint)c));
        }
        // Since ~x | ~y equals ~(x & y), this passes on the bitwise NAND of the two I70C8989
        // values.
        KB89A51C.H80E5739(new G430389D(first | second));
    }
}
