public partial class F29A8F0A
{
    /// <summary>
    /// Passes two values to KB89A51C.H80E5739 in order: first one derived from a short slot, then a
    /// wrapped byte operand.
    /// </summary>
    private void K7BF252F()
    {
        KB89A51C.AE0693AA();
        short slot = AD004B06.D5A301AF();
        PEAA23A2 local = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(local.J12218AC());
        byte operand = AD004B06.GD885A96();
        KB89A51C.H80E5739(new LFA9FE92(operand));
    }
}
