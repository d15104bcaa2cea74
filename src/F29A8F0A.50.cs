public partial class F29A8F0A
{
    private void PB9B032B()
    {
        PEAA23A2 local = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(local.J12218AC());
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.O0096E95()));

        short index = AD004B06.G3B02E80();
        PEAA23A2 copy = KB89A51C.HD0F6727(index).J12218AC();
        // ~a & ~b equals ~(a | b), so this pushes the NOR of the popped value and the copy.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        byte count = AD004B06.I0B8C49A();
        // The body runs before the test, so a count of 0 wraps the byte to 255 and copies 256
        // times.
        do
        {
            index = AD004B06.G3B02E80();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        } while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        // ~a | ~b equals ~(a & b), a NAND of the two values popped last.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left | right);

        // NOR of the next popped value with the NAND result.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~combined.IBBB3532();
        PEAA23A2 result = new BF3E65B1(left & right);

        index = AD004B06.G3B02E80();
        KB89A51C.L89DBB34(index, result);

        KB89A51C.H80E5739(new BF3E65B1(AD004B06.O0096E95()));

        count = AD004B06.I0B8C49A();
        do
        {
            index = AD004B06.G3B02E80();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        } while (count != 0);

        count = AD004B06.I0B8C49A();
        // Each pass pops two values and pushes one, so the stack shrinks by one per pass.
        do
        {
            top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(left | right));
            count--;
        } while (count != 0);

        copy = KB89A51C.HD0F6727(-1).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        result = new BF3E65B1(left & right);

        left = KB89A51C.AE0693AA().IBBB3532();
        right = result.IBBB3532();
        // Plain int addition wraps on overflow unless compiled as checked.
        KB89A51C.H80E5739(new BF3E65B1(left + right));
    }
}
