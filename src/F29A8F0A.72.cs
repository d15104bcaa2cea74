using System;

public partial class F29A8F0A
{
    private void J335A21A()
    {
        short sourceLocal = AD004B06.I781F008();
        PEAA23A2 source = KB89A51C.HD0F6727(sourceLocal).J12218AC();
        byte index = AD004B06.D82837BB();
        PEAA23A2 indexValue = new LFA9FE92(index);
        PEAA23A2 element = new F02C610C(source.O49ED917(), indexValue.IBBB3532());
        PEAA23A2 loaded = element.AC13D431();
        int typeToken = AD004B06.D7B97530();
        PEAA23A2 targetType = new D6292AA6(I6BBFA37(typeToken));
        PEAA23A2 converted = loaded.A681AA88((Type)targetType.O49ED917());
        short targetLocal = AD004B06.I781F008();
        KB89A51C.L89DBB34(targetLocal, converted);
        // This pop discards a stack value that the conversion does not use.
        KB89A51C.AE0693AA();
    }

    private void I833C80B()
    {
        short local = AD004B06.FA8BB421();
        KB89A51C.L89DBB34(local, KB89A51C.AE0693AA());

        local = AD004B06.FA8BB421();
        PEAA23A2 loaded = KB89A51C.HD0F6727(local).J12218AC();
        // The pair ~a | ~b equals ~(a & b), and adding 1 negates it, so the pushed value is -(a &
        // b). For example, 6 and 3 give -2.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~loaded.IBBB3532();
        PEAA23A2 notBoth = new BF3E65B1(left | right);
        PEAA23A2 one = new LFA9FE92(1);
        KB89A51C.H80E5739(new BF3E65B1(notBoth.IBBB3532() + one.IBBB3532()));

        KB89A51C.H80E5739(KB89A51C.HD0F6727(-1).J12218AC());
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.B60820A5()));

        local = AD004B06.FA8BB421();
        loaded = KB89A51C.HD0F6727(local).J12218AC();
        // ~a & ~b equals ~(a | b). For example, 6 and 3 give -8.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~loaded.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        // The loop always runs at least once. A count of 0 wraps to 255 on the decrement, so the
        // loop pushes 256 locals.
        byte count = AD004B06.L4353F8E();
        do
        {
            local = AD004B06.FA8BB421();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(local).J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        // combined is ~(first & second), so result is ~third & first & second, with the values
        // taken in pop order.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(left | right);
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~combined.IBBB3532();
        PEAA23A2 result = new BF3E65B1(left & right);
        local = AD004B06.FA8BB421();
        KB89A51C.L89DBB34(local, result);

        KB89A51C.H80E5739(new BF3E65B1(AD004B06.B60820A5()));
        KB89A51C.H80E5739(KB89A51C.HD0F6727(-3).J12218AC());
        KB89A51C.H80E5739(KB89A51C.HD0F6727(-1).J12218AC());
    }
}
