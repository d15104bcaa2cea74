using System;

public partial class F29A8F0A
{
    private void ID1BD42A()
    {
        byte count = AD004B06.K6333086();
        do
        {
            int token = AD004B06.I0B3001D();
            PEAA23A2 member = new D6292AA6(I6BBFA37(token));
            PEAA23A2 operand = KB89A51C.AE0693AA();
            // Each pass pops one operand and pushes a new node pairing it with the member resolved
            // from the token. A count of 0 does not skip the loop: the body runs once, --count
            // wraps the byte to 255, and 256 passes follow in all.
            KB89A51C.H80E5739(new G22973B1(member.O49ED917(), operand));
        }
        while (--count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(top.AC13D431());

        byte flag = AD004B06.K6333086();
        KB89A51C.H80E5739(new LFA9FE92(flag));

        count = AD004B06.K6333086();
        do
        {
            short index = AD004B06.K42FE93E();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
        }
        while (--count != 0);

        // The first pop is the top of the stack, so the right operand comes off before the left.
        PEAA23A2 right = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int inverted = ~right.IBBB3532();
        // ~a | ~b equals ~(a & b), a bitwise NAND of the two values; for example 0b1100 and 0b1010
        // give ~0b1000.
        PEAA23A2 combined = new BF3E65B1(left | inverted);

        int addend = KB89A51C.AE0693AA().IBBB3532();
        int sum = combined.IBBB3532();
        // Plain int addition wraps on overflow unless the build checks arithmetic, so int.MaxValue
        // + 1 yields int.MinValue.
        KB89A51C.H80E5739(new BF3E65B1(addend + sum));

        short localIndex = AD004B06.K42FE93E();
        PEAA23A2 value = KB89A51C.HD0F6727(localIndex).J12218AC();
        int other = ~KB89A51C.AE0693AA().IBBB3532();
        int invertedValue = ~value.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(other | invertedValue));

        localIndex = AD004B06.K42FE93E();
        PEAA23A2 loaded = KB89A51C.HD0F6727(localIndex);
        KB89A51C.H80E5739(loaded.J12218AC());

        int constant = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new BF3E65B1(constant));
    }

    private void P1A4AA9C()
    {
        int token = AD004B06.MA8FE9B1();
        PEAA23A2 member = new D6292AA6(I6BBFA37(token));
        PEAA23A2 target = KB89A51C.AE0693AA();
        // The member's O49ED917 result must be a Type, or this cast throws InvalidCastException.
        PEAA23A2 converted = target.A681AA88((Type)member.O49ED917());

        short index = AD004B06.D9859B23();
        KB89A51C.L89DBB34(index, converted);

        index = AD004B06.D9859B23();
        PEAA23A2 stored = KB89A51C.HD0F6727(index).J12218AC();

        byte flag = AD004B06.K117B20B();
        PEAA23A2 flagValue = new LFA9FE92(flag);

        PEAA23A2 result = new F02C610C(stored.O49ED917(), flagValue.IBBB3532());
        KB89A51C.H80E5739(result.AC13D431());
    }

    private void NC2F2D35()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        // ~a & ~b equals ~(a | b), a bitwise NOR of the two values.
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        short index = AD004B06.FA8BB421();
        PEAA23A2 value = KB89A51C.HD0F6727(index).J12218AC();
        PEAA23A2 constant = new BF3E65B1(AD004B06.B60820A5());

        int augend = value.IBBB3532();
        int addend = constant.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(augend + addend));
    }

    private void M72E549C()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        short index = AD004B06.D9859B23();
        PEAA23A2 value = KB89A51C.HD0F6727(index).J12218AC();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~value.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));

        index = AD004B06.D9859B23();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());

        // This reads local -1 rather than an index taken from the stream.
        local = KB89A51C.HD0F6727(-1);
        KB89A51C.H80E5739(local.J12218AC());
    }

    private void EEB85032()
    {
        // The pops come in reverse, so first and second keep the order in which they were pushed.
        PEAA23A2 second = KB89A51C.AE0693AA();
        PEAA23A2 first = KB89A51C.AE0693AA();
        KB89A51C.H80E5739(C79FCF88.I02C4023(first, second));
    }
}
