public partial class F29A8F0A
{
    private void J3398205()
    {
        short index = AD004B06.F31E7C28();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
        KB89A51C.H80E5739(new F29A8F0A.G430389D(AD004B06.G1178585()));

        byte count = AD004B06.P125C2B0();
        // The count is read before the first pass, so at least one push always happens. A count of
        // 0 wraps the byte to 255 and the loop runs 256 times.
        do
        {
            index = AD004B06.F31E7C28();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        }
        while (count != 0);

        // The first pop takes the top of the stack, so right is the value pushed last.
        F29A8F0A.PEAA23A2 right = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        // ~a | ~b equals ~(a & b), the bitwise NAND of the two popped values.
        KB89A51C.H80E5739(new F29A8F0A.G430389D(left | ~right.I70C8989()));

        count = AD004B06.P125C2B0();
        do
        {
            index = AD004B06.F31E7C28();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        }
        while (count != 0);

        right = KB89A51C.AE0693AA();
        left = KB89A51C.AE0693AA().I70C8989();
        KB89A51C.H80E5739(new F29A8F0A.G430389D(left + right.I70C8989()));

        count = AD004B06.P125C2B0();
        do
        {
            index = AD004B06.F31E7C28();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        }
        while (count != 0);

        right = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().I70C8989();
        // ~a & ~b equals ~(a | b), the bitwise NOR of the two popped values.
        KB89A51C.H80E5739(new F29A8F0A.G430389D(left & ~right.I70C8989()));

        index = AD004B06.F31E7C28();
        F29A8F0A.PEAA23A2 copy = KB89A51C.HD0F6727(index).J12218AC();
        F29A8F0A.PEAA23A2 constant = new F29A8F0A.G430389D(AD004B06.G1178585());
        long localValue = copy.I70C8989();
        F29A8F0A.PEAA23A2 sum = new F29A8F0A.G430389D(localValue + constant.I70C8989());

        left = ~KB89A51C.AE0693AA().I70C8989();
        F29A8F0A.PEAA23A2 masked = new F29A8F0A.G430389D(left & ~sum.I70C8989());

        F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(63);
        ulong bits = masked.H802258D();
        int amount = shift.IBBB3532();
        // The unsigned shift by 63 keeps only the sign bit, so the stored result is always 0 or 1.
        // For example, a masked value of -8 gives 1 and a value of 5 gives 0.
        F29A8F0A.PEAA23A2 result = new F29A8F0A.G430389D((long)bits >>> (amount & 63));

        index = AD004B06.F31E7C28();
        KB89A51C.L89DBB34(index, result);

        index = AD004B06.F31E7C28();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
    }

    private void D20AF909()
    {
        int token = AD004B06.B60820A5();
        F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(token));
        object value = KB89A51C.AE0693AA().O49ED917();
        object expected = resolved.O49ED917();

        int result;
        // == on object compares references here, not Equals, so two equal but distinct instances
        // fall through to the next branch.
        if (value == expected)
        {
            result = -1583916799;
        }
        else if (value != null)
        {
            result = 0;
        }
        else
        {
            result = 522457350;
        }

        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(result));
        byte operand = AD004B06.L4353F8E();
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));
    }

    private void B10A943A()
    {
        // This always reads local slot 1, whatever the instruction stream holds.
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(1);
        F29A8F0A.PEAA23A2 copy = local.J12218AC();

        int token = AD004B06.B60820A5();
        F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(token));
        F29A8F0A.PEAA23A2 reference = new F29A8F0A.G22973B1(resolved.O49ED917(), copy);
        KB89A51C.H80E5739(reference.AC13D431());
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(64));

        token = AD004B06.B60820A5();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(token)));
    }
}
