public partial class F29A8F0A
{
    private void M31C113A()
    {
        PEAA23A2 copy = KB89A51C.HD0F6727(-2).J12218AC();
        long left = KB89A51C.AE0693AA().I70C8989();
        long right = copy.I70C8989();
        // The long addition is unchecked by default, so overflow wraps: long.MaxValue plus 1 gives
        // long.MinValue.
        KB89A51C.H80E5739(new G430389D(left + right));

        short sourceIndex = AD004B06.D9859B23();
        PEAA23A2 value = KB89A51C.HD0F6727(sourceIndex).J12218AC();
        // The second D9859B23 read yields the target, so the source index must come first.
        short targetIndex = AD004B06.D9859B23();
        KB89A51C.L89DBB34(targetIndex, value);

        // Index -3 is read after the store above, so it sees that store's effect.
        KB89A51C.H80E5739(KB89A51C.HD0F6727(-3).J12218AC());
    }
}
