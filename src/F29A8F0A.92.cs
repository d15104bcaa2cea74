public partial class F29A8F0A
{
    private void N88AB4A3()
    {
        // The top is popped first, so left holds the value beneath it; ~a | ~b equals ~(a & b), a
        // NAND.
        PEAA23A2 top = KB89A51C.AE0693AA();
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(left | right));
        short slot = AD004B06.FA8BB421();
        PEAA23A2 entry = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = entry.J12218AC();
        left = AD004B06.B60820A5();
        PEAA23A2 operand = new BF3E65B1(left);
        left = copy.IBBB3532();
        right = operand.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(left + right);
        // ~x & ~y equals ~(x | y), a NOR of the next popped value with the sum.
        left = ~KB89A51C.AE0693AA().IBBB3532();
        right = ~sum.IBBB3532();
        PEAA23A2 masked = new BF3E65B1(left & right);
        byte shiftSource = AD004B06.L4353F8E();
        PEAA23A2 shiftValue = new LFA9FE92(shiftSource);
        // Shifting as uint fills with zeros, and C# uses only the low five bits of the count, so
        // 33 shifts by 1.
        uint bits = masked.C52F8EA1();
        right = shiftValue.IBBB3532();
        PEAA23A2 shifted = new BF3E65B1((int)(bits >> right));
        slot = AD004B06.FA8BB421();
        KB89A51C.L89DBB34(slot, shifted);
        slot = -2;
        entry = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(entry.J12218AC());
    }

    private void HC0836B9()
    {
        int value = AD004B06.NF36CCA6();
        KB89A51C.H80E5739(new BF3E65B1(value));
    }

    private void EE168026()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        int first = KB89A51C.AE0693AA().IBBB3532();
        int second = top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(first + second));
        short slot = -1;
        PEAA23A2 entry = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(entry.J12218AC());
        first = AD004B06.NA1F7235();
        KB89A51C.H80E5739(new BF3E65B1(first));
        slot = AD004B06.H3AEFF83();
        entry = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = entry.J12218AC();
        second = ~KB89A51C.AE0693AA().IBBB3532();
        first = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(second & first));
        // The loop body always runs once before the test, so a count of 0 wraps to 255 and gives
        // 256 pushes.
        byte remaining = AD004B06.PB8154AE();
        do
        {
            slot = AD004B06.H3AEFF83();
            entry = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(entry.J12218AC());
            remaining--;
        }
        while (remaining != 0);
        // Two nested NORs give ~c & (a | b), where c is the third value popped.
        top = KB89A51C.AE0693AA();
        first = ~KB89A51C.AE0693AA().IBBB3532();
        second = ~top.IBBB3532();
        copy = new BF3E65B1(first & second);
        first = ~KB89A51C.AE0693AA().IBBB3532();
        second = ~copy.IBBB3532();
        PEAA23A2 result = new BF3E65B1(first & second);
        slot = -1;
        KB89A51C.L89DBB34(slot, result);
    }
}
