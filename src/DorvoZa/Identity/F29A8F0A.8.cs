public partial class F29A8F0A
{
    private void M724F10E()
    {
        // The operand read here is added to the first AE0693AA() result. The int sum wraps
        // silently on overflow, because C# arithmetic is unchecked by default.
        int operand = AD004B06.B60820A5();
        PEAA23A2 operandValue = new BF3E65B1(operand);
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = operandValue.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(left + right);
        // This is a second AE0693AA() call, separate from left. The combined value is ~second &
        // ~sum, so its bit 31 is set only when both values are non-negative.
        int notNext = ~KB89A51C.AE0693AA().IBBB3532();
        int notSum = ~sum.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(notNext & notSum);
        // A shift of 31, masked by & 31, with the unsigned >>> leaves 1 or 0. For example, second
        // 2 and sum 8 give 1, while second -1 gives 0.
        byte shiftAmount = 31;
        PEAA23A2 shiftValue = new LFA9FE92(shiftAmount);
        uint bits = combined.C52F8EA1();
        int shift = shiftValue.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1((int)bits >>> (shift & 31)));
        // The J12218AC() copy of slot -1 is handed to H80E5739 after the flag.
        short slotIndex = -1;
        PEAA23A2 slot = KB89A51C.HD0F6727(slotIndex);
        KB89A51C.H80E5739(slot.J12218AC());
    }

    private void PA13872E()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        // ~a & ~b equals ~(a | b), which is a NOR of two AE0693AA() results. The same pattern
        // recurs below.
        int notSecond = ~KB89A51C.AE0693AA().IBBB3532();
        int notTop = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notSecond & notTop));

        // The do-while runs its body before testing, so a count of 0 wraps the byte to 255 and
        // loops 256 times.
        byte count = AD004B06.D82837BB();
        do
        {
            short index = AD004B06.I781F008();
            PEAA23A2 value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        count = AD004B06.D82837BB();
        do
        {
            top = KB89A51C.AE0693AA();
            notSecond = ~KB89A51C.AE0693AA().IBBB3532();
            notTop = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(notSecond & notTop));
            count--;
        } while (count != 0);

        // The store index is read from AD004B06 before AE0693AA() supplies the value to store.
        short storeIndex = AD004B06.I781F008();
        PEAA23A2 stored = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(storeIndex, stored);

        int constant = AD004B06.D7B97530();
        KB89A51C.H80E5739(new BF3E65B1(constant));

        count = AD004B06.D82837BB();
        do
        {
            short index = AD004B06.I781F008();
            PEAA23A2 value = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(value.J12218AC());
            count--;
        } while (count != 0);

        top = KB89A51C.AE0693AA();
        notSecond = ~KB89A51C.AE0693AA().IBBB3532();
        notTop = ~top.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notSecond & notTop));

        // The last step NORs the next AE0693AA() result with a J12218AC() copy of slot -1.
        short slotIndex = -1;
        PEAA23A2 slot = KB89A51C.HD0F6727(slotIndex);
        PEAA23A2 copy = slot.J12218AC();
        int notNext = ~KB89A51C.AE0693AA().IBBB3532();
        int notCopy = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(notNext & notCopy));
    }
}
