public partial class F29A8F0A
{
    private void B42D5DAE()
    {
        void PushSlotValues()
        {
            byte count = AD004B06.PB8154AE();
            // A count of zero is not checked: the loop body runs before the test, so 0 wraps to
            // 255 and reads 256 operands.
            do
            {
                short index = AD004B06.H3AEFF83();
                PEAA23A2 slot = KB89A51C.HD0F6727(index);
                KB89A51C.H80E5739(slot.J12218AC());
                count--;
            }
            while (count != 0);
        }

        byte tag = AD004B06.PB8154AE();
        KB89A51C.H80E5739(new LFA9FE92(tag));

        PushSlotValues();
        // The later-pushed value pops first, so it is the right operand; for addition and not-or
        // the order does not change the result.
        PEAA23A2 firstRight = KB89A51C.AE0693AA();
        // ~a & ~b equals ~(a | b), so this step pushes the bitwise not-or of the two popped
        // values.
        int firstLeft = ~KB89A51C.AE0693AA().IBBB3532();
        int firstRightValue = ~firstRight.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(firstLeft & firstRightValue));

        PushSlotValues();
        PEAA23A2 secondRight = KB89A51C.AE0693AA();
        int secondLeft = KB89A51C.AE0693AA().IBBB3532();
        int secondRightValue = secondRight.IBBB3532();
        // Integer addition wraps on overflow unless the build checks arithmetic.
        KB89A51C.H80E5739(new BF3E65B1(secondLeft + secondRightValue));

        PushSlotValues();
        PEAA23A2 thirdRight = KB89A51C.AE0693AA();
        int thirdLeft = ~KB89A51C.AE0693AA().IBBB3532();
        int thirdRightValue = ~thirdRight.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(thirdLeft & thirdRightValue));

        short slotIndex = AD004B06.H3AEFF83();
        PEAA23A2 target = KB89A51C.HD0F6727(slotIndex);
        PEAA23A2 current = target.J12218AC();
        int constant = AD004B06.NA1F7235();
        PEAA23A2 operand = new BF3E65B1(constant);
        int currentValue = current.IBBB3532();
        int operandValue = operand.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(currentValue + operandValue);

        // Combines the third result with the slot value plus the inline constant, again by not-or.
        int top = ~KB89A51C.AE0693AA().IBBB3532();
        int sumValue = ~sum.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top & sumValue));

        KB89A51C.H80E5739(new LFA9FE92(31));
    }
}
