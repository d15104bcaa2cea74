public partial class F29A8F0A
{
    private void JF368788()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        // This is the NOR of the two popped values, because ~a & ~b equals ~(a | b). For example,
        // a = 5 and b = 3 give ~7.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        int constant = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        // A count of zero does not skip the loop. The body runs once, then the byte wraps from 0
        // to 255, so 256 locals are pushed.
        byte count = AD004B06.PB8154AE();
        do
        {
            short index = AD004B06.H3AEFF83();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 second = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~second.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left & right);

        // This yields ~top | (second | first), because ~combined undoes the NOR built above.
        right = ~KB89A51C.AE0693AA().IBBB3532();
        left = ~combined.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(right | left));

        short copyIndex = AD004B06.H3AEFF83();
        PEAA23A2 copy = KB89A51C.HD0F6727(copyIndex).J12218AC();

        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~copy.IBBB3532();
        PEAA23A2 merged = new BF3E65B1(left | right);

        left = KB89A51C.AE0693AA().IBBB3532();
        right = merged.IBBB3532();
        // Integer addition wraps on overflow in an unchecked context instead of throwing.
        PEAA23A2 sum = new BF3E65B1(left + right);

        short targetIndex = AD004B06.H3AEFF83();
        KB89A51C.L89DBB34(targetIndex, sum);

        int token = AD004B06.NA1F7235();
        PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
        PEAA23A2 reference = new E189C284(resolved.O49ED917(), this);
        PEAA23A2 value = KB89A51C.AE0693AA();
        reference.HCA004A9(value);
    }

    private void LE33ED96()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~first.I70C8989();
        KB89A51C.H80E5739(new G430389D(left & right));

        // The same wrap applies here: a zero count repeats the loop 256 times.
        byte count = AD004B06.L4353F8E();
        do
        {
            short index = AD004B06.FA8BB421();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 second = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~second.I70C8989();
        PEAA23A2 combined = new G430389D(right | left);

        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~combined.I70C8989();
        PEAA23A2 result = new G430389D(right & left);

        // This routine always stores into slot -1 and never reads an index from the stream.
        short resultIndex = -1;
        KB89A51C.L89DBB34(resultIndex, result);

        byte flag = 63;
        KB89A51C.H80E5739(new LFA9FE92(flag));
    }
}
