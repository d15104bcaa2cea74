public partial class F29A8F0A
{
    private void NorAndLoadLocal()
    {
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        int leftInverted = ~KB89A51C.AE0693AA().IBBB3532();
        int rightInverted = ~right.IBBB3532();
        // ~left & ~right equals ~(left | right) by De Morgan's law, so 5 and 3 give ~7, which is
        // -8.
        KB89A51C.L89DBB34(-1, new F29A8F0A.BF3E65B1(leftInverted & rightInverted));

        // The short read here picks which local HD0F6727 returns; its J12218AC value is then
        // passed to H80E5739.
        short index = AD004B06.H3AEFF83();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
    }
}
