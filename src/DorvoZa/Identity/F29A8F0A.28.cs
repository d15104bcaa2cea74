    public partial class F29A8F0A
    {
        private void LA02E23B()
        {
            const short scratchSlot = -1;

            PEAA23A2 first = KB89A51C.AE0693AA();
            int notSecond = ~KB89A51C.AE0693AA().IBBB3532();
            int notFirst = ~first.IBBB3532();
            // ~a | ~b is the NAND of the two popped values.
            KB89A51C.H80E5739(new BF3E65B1(notSecond | notFirst));

            // Slot -1 is the shared scratch slot. O3A3B204 writes it, so that write must happen
            // before this read to see its sum.
            PEAA23A2 scratch = KB89A51C.HD0F6727(scratchSlot);
            PEAA23A2 scratchCopy = scratch.J12218AC();
            int operand = AD004B06.NF36CCA6();
            PEAA23A2 operandValue = new BF3E65B1(operand);
            int scratchBits = scratchCopy.IBBB3532();
            int operandBits = operandValue.IBBB3532();
            PEAA23A2 sum = new BF3E65B1(scratchBits + operandBits);

            int notTop = ~KB89A51C.AE0693AA().IBBB3532();
            int notSum = ~sum.IBBB3532();
            // ~top & ~sum is the NOR of the two values. It is nonzero only in bits that are clear
            // in both.
            PEAA23A2 masked = new BF3E65B1(notTop & notSum);

            byte shiftOperand = AD004B06.P125C2B0();
            PEAA23A2 shiftValue = new LFA9FE92(shiftOperand);
            uint maskedBits = masked.C52F8EA1();
            int shift = shiftValue.IBBB3532();
            // The uint is cast back to int so that >>> gives a logical shift that fills with
            // zeros. The shift count is masked to 0..31, so a count of 33 shifts by 1.
            PEAA23A2 shifted = new BF3E65B1((int)maskedBits >>> (shift & 31));
            short targetSlot = AD004B06.F31E7C28();
            KB89A51C.L89DBB34(targetSlot, shifted);

            short sourceSlot = AD004B06.F31E7C28();
            PEAA23A2 loaded = KB89A51C.HD0F6727(sourceSlot);
            PEAA23A2 loadedCopy = loaded.J12218AC();
            int notNext = ~KB89A51C.AE0693AA().IBBB3532();
            int notLoaded = ~loadedCopy.IBBB3532();
            PEAA23A2 combined = new BF3E65B1(notNext | notLoaded);
            PEAA23A2 increment = new LFA9FE92((byte)1);
            int combinedBits = combined.IBBB3532();
            int incrementBits = increment.IBBB3532();
            // (~next | ~loaded) + 1 equals the two's-complement negation of (next & loaded). For
            // example, 6 & 3 = 2, so this pushes -2.
            KB89A51C.H80E5739(new BF3E65B1(combinedBits + incrementBits));

            short resultSlot = AD004B06.F31E7C28();
            PEAA23A2 result = KB89A51C.HD0F6727(resultSlot);
            KB89A51C.H80E5739(result.J12218AC());
        }

        private void O3A3B204()
        {
            const short scratchSlot = -1;

            short slot = AD004B06.K42FE93E();
            PEAA23A2 top = KB89A51C.AE0693AA();
            KB89A51C.L89DBB34(slot, top);

            PEAA23A2 right = KB89A51C.AE0693AA();
            int leftBits = KB89A51C.AE0693AA().IBBB3532();
            int rightBits = right.IBBB3532();
            PEAA23A2 sum = new BF3E65B1(leftBits + rightBits);
            // The sum goes to scratch slot -1 instead of the stack, so it stays available for
            // later handlers that read that slot.
            KB89A51C.L89DBB34(scratchSlot, sum);

            int operand = AD004B06.I0B3001D();
            PEAA23A2 converted = new D6292AA6(I6BBFA37(operand));
            PEAA23A2 wrapper = new E189C284(converted.O49ED917(), this);
            PEAA23A2 argument = KB89A51C.AE0693AA();
            wrapper.HCA004A9(argument);
        }

        private void BE3423B6()
        {
            short slot = AD004B06.IA839A2A();
            PEAA23A2 value = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(value.J12218AC());
            KB89A51C.H80E5739(new LFA9FE92((byte)58));

            int operand = AD004B06.H789B4B9();
            KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
        }

        private void C3085893()
        {
            PEAA23A2 first = KB89A51C.AE0693AA();
            int notSecond = ~KB89A51C.AE0693AA().IBBB3532();
            int notFirst = ~first.IBBB3532();
            PEAA23A2 nand = new BF3E65B1(notSecond | notFirst);

            int notThird = ~KB89A51C.AE0693AA().IBBB3532();
            int notNand = ~nand.IBBB3532();
            // ~nand equals first & second, so the pushed value is (first & second) & ~third.
            KB89A51C.H80E5739(new BF3E65B1(notThird & notNand));
        }
    }
