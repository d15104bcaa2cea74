public partial class F29A8F0A
{
    private void ExecuteBitwiseSequence()
    {
        const short scratchSlot = -1;

        PEAA23A2 top = KB89A51C.AE0693AA();
        int notSecond = ~KB89A51C.AE0693AA().IBBB3532();
        int notTop = ~top.IBBB3532();
        // Stores ~second & ~top (bitwise NOR of the first two values taken) in slot -1 for reuse
        // below; for example, 5 and 3 give ~7, which is -8.
        KB89A51C.L89DBB34(scratchSlot, new BF3E65B1(notSecond & notTop));

        PEAA23A2 saved = KB89A51C.HD0F6727(scratchSlot).J12218AC();
        int notThird = ~KB89A51C.AE0693AA().IBBB3532();
        int restored = ~saved.IBBB3532();
        // By De Morgan, ~third | ~saved equals ~(third & saved), so adding one on the next line
        // yields -(third & saved) in two's complement.
        PEAA23A2 merged = new BF3E65B1(notThird | restored);
        PEAA23A2 one = new LFA9FE92(1);
        KB89A51C.H80E5739(new BF3E65B1(merged.IBBB3532() + one.IBBB3532()));

        PEAA23A2 reloaded = KB89A51C.HD0F6727(scratchSlot).J12218AC();
        PEAA23A2 operand = new BF3E65B1(AD004B06.D7B97530());
        int left = ~reloaded.IBBB3532();
        int right = ~operand.IBBB3532();
        // Pushes NAND then NOR of the same two operands, so the NOR ends up above the NAND.
        KB89A51C.H80E5739(new BF3E65B1(left | right));
        KB89A51C.H80E5739(new BF3E65B1(left & right));

        KB89A51C.H80E5739(new BF3E65B1(AD004B06.D7B97530()));

        short slot = AD004B06.I781F008();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(slot).J12218AC());
    }

    private void ExecuteShiftSequence()
    {
        PEAA23A2 shiftValue = KB89A51C.AE0693AA();
        // The first value taken is the shift count and the second is shifted; read as uint, the
        // shift is logical (0xFFFFFFF8 >> 28 gives 15), and C# uses only the count's low five
        // bits.
        uint value = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftValue.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1((int)(value >> shift)));

        byte constant = AD004B06.P125C2B0();
        KB89A51C.H80E5739(new LFA9FE92(constant));

        short slot = AD004B06.F31E7C28();
        PEAA23A2 local = KB89A51C.HD0F6727(slot).J12218AC();
        int notPopped = ~KB89A51C.AE0693AA().IBBB3532();
        int notLocal = ~local.IBBB3532();
        // Pushes the NAND of the taken value and the local.
        KB89A51C.H80E5739(new BF3E65B1(notPopped | notLocal));

        AD004B06.P125C2B0();
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.NF36CCA6()));

        slot = AD004B06.F31E7C28();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(slot).J12218AC());
    }
}
