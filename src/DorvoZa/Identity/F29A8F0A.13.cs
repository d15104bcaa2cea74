
public partial class F29A8F0A
{
    /// <summary>
    /// Builds a D6292AA6 from the operand, pairs its O49ED917 result with a value obtained from
    /// KB89A51C, and hands the resulting G22973B1 to KB89A51C.
    /// </summary>
    private void J2262C15()
    {
        int operand = AD004B06.NF36CCA6();
        F29A8F0A.PEAA23A2 wrapped = new F29A8F0A.D6292AA6(I6BBFA37(operand));
        F29A8F0A.PEAA23A2 target = KB89A51C.AE0693AA();

        KB89A51C.H80E5739(new F29A8F0A.G22973B1(wrapped.O49ED917(), target));
    }

    private void D218C5A7()
    {
        int operand = AD004B06.E49F0394();
        F29A8F0A.PEAA23A2 value = new F29A8F0A.D6292AA6(I6BBFA37(operand));

        // Rewraps the O49ED917 result in an E189C284 tied to this instance, then applies AC13D431
        // before passing it to KB89A51C with the short read afterwards.
        value = new F29A8F0A.E189C284(value.O49ED917(), this);
        value = value.AC13D431();

        short slot = AD004B06.J72AFA1E();
        KB89A51C.L89DBB34(slot, value);
    }
}
