public partial class F29A8F0A
{
    private void PushLocalsAndCombine()
    {
        // The do-while runs its body before testing, so a count of 0 wraps to 255 after the first
        // pass and copies 256 locals, not none.
        byte count = AD004B06.P125C2B0();
        PEAA23A2 local;
        do
        {
            short index = AD004B06.F31E7C28();
            local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count = (byte)(count - 1);
        }
        while (count != 0);

        PEAA23A2 immediate = new G430389D(AD004B06.G1178585());
        long top = KB89A51C.AE0693AA().I70C8989();
        PEAA23A2 sum = new G430389D(top + immediate.I70C8989());

        // NOR is built as ~a & ~b; the popped value and the sum are both inverted before the AND.
        long notNext = ~KB89A51C.AE0693AA().I70C8989();
        long notSum = ~sum.I70C8989();
        PEAA23A2 nor = new G430389D(notNext & notSum);

        byte width = 63;
        PEAA23A2 shift = new LFA9FE92(width);
        ulong bits = nor.H802258D();
        int shiftCount = shift.IBBB3532();
        // Unsigned shift by 63 keeps only the top bit, so the pushed value is 1 when the NOR
        // result is negative and 0 otherwise.
        KB89A51C.H80E5739(new G430389D((long)bits >>> (shiftCount & 63)));

        // Index -1 reads the topmost stack entry without popping it; the copy makes it NAND-ed
        // with the next popped value.
        short topIndex = -1;
        PEAA23A2 current = KB89A51C.HD0F6727(topIndex);
        PEAA23A2 copy = current.J12218AC();
        long notOther = ~KB89A51C.AE0693AA().I70C8989();
        long notCopy = ~copy.I70C8989();
        KB89A51C.H80E5739(new G430389D(notOther | notCopy));
    }

    private void CompareUnsigned()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        // The first pop is the right operand, so left is the value pushed earlier.
        ulong left = KB89A51C.AE0693AA().H802258D();
        ulong rightValue = right.H802258D();
        // Flags stay 0 only when left is greater than right.
        int flags = 0;
        if (left == rightValue)
        {
            flags = -209158598;
        }
        else if (left < rightValue)
        {
            flags = -852533173;
        }

        KB89A51C.H80E5739(new BF3E65B1(flags));
    }

    private void CombineLocals()
    {
        PEAA23A2 minusOne = new IB9D9A21((sbyte)-1);
        int top = KB89A51C.AE0693AA().IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top + minusOne.IBBB3532()));

        short topIndex = -1;
        PEAA23A2 topCopy = KB89A51C.HD0F6727(topIndex).J12218AC();
        PEAA23A2 immediate = new BF3E65B1(AD004B06.E49F0394());
        int notTop = ~topCopy.IBBB3532();
        int notImmediate = ~immediate.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notTop | notImmediate));

        short index = AD004B06.J72AFA1E();
        PEAA23A2 localCopy = KB89A51C.HD0F6727(index).J12218AC();
        int notNext = ~KB89A51C.AE0693AA().IBBB3532();
        int notLocal = ~localCopy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notNext & notLocal));

        KB89A51C.H80E5739(new BF3E65B1(AD004B06.E49F0394()));

        // As above, a count of 0 wraps and pushes 256 copies.
        byte count = AD004B06.GE12518A();
        do
        {
            index = AD004B06.J72AFA1E();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count = (byte)(count - 1);
        }
        while (count != 0);

        PEAA23A2 first = KB89A51C.AE0693AA();
        int notSecond = ~KB89A51C.AE0693AA().IBBB3532();
        int notFirst = ~first.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notSecond & notFirst));

        KB89A51C.H80E5739(KB89A51C.HD0F6727(topIndex).J12218AC());
    }
}
