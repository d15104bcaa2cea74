
public partial class F29A8F0A
{
    private void D0866385()
    {
        short index = AD004B06.FA8BB421();
        F29A8F0A.PEAA23A2 value = KB89A51C.HD0F6727(index);
        F29A8F0A.PEAA23A2 copy = value.J12218AC();
        int token = AD004B06.B60820A5();
        value = new F29A8F0A.D6292AA6(I6BBFA37(token));
        value = new F29A8F0A.G22973B1(value.O49ED917(), copy);
        KB89A51C.H80E5739(value.AC13D431());
        KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(2));

        // Because this is a do-while on a byte counter, the body runs at least once; a count of 0
        // decrements to 255, so the loop runs 256 times.
        byte count = AD004B06.L4353F8E();
        do
        {
            index = AD004B06.FA8BB421();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        // top holds the first AE0693AA result and left the second; ~left & ~right equals ~(left |
        // right), so 5 and 3 give ~7 = -8.
        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

        count = AD004B06.L4353F8E();
        do
        {
            index = AD004B06.FA8BB421();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        top = KB89A51C.AE0693AA();
        left = KB89A51C.AE0693AA().IBBB3532();
        right = top.IBBB3532();
        // The int sum wraps on overflow in unchecked arithmetic, so int.MaxValue + 1 gives
        // int.MinValue.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));

        // This loop has the same shape as the one above: at least one pass, and 256 passes when
        // count is 0.
        count = AD004B06.L4353F8E();
        do
        {
            index = AD004B06.FA8BB421();
            value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        }
        while (count != 0);

        top = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~top.IBBB3532();
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(left & right);

        byte shiftByte = AD004B06.L4353F8E();
        F29A8F0A.PEAA23A2 shiftValue = new F29A8F0A.LFA9FE92(shiftByte);
        uint bits = combined.C52F8EA1();
        int shift = shiftValue.IBBB3532();
        // >>> shifts in zeros whatever the sign, and an int shift uses only the low five bits of
        // its count, so -8 >>> 28 gives 15 and a count of 33 acts as 1.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)bits >>> shift));
    }
}
