public partial class F29A8F0A {
    private void B0338FAB() {
        short localIndex = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 local = KB89A51C.HD0F6727(localIndex);
        F29A8F0A.PEAA23A2 localCopy = local.J12218AC();
        int targetToken = AD004B06.O0096E95();
        F29A8F0A.PEAA23A2 target = new F29A8F0A.D6292AA6(I6BBFA37(targetToken));
        F29A8F0A.PEAA23A2 converted = new F29A8F0A.G22973B1(target.O49ED917(), localCopy);
        KB89A51C.H80E5739(converted.AC13D431());

        F29A8F0A.PEAA23A2 scratchCopy = KB89A51C.HD0F6727(-1).J12218AC();
        int otherToken = AD004B06.O0096E95();
        F29A8F0A.PEAA23A2 other = new F29A8F0A.D6292AA6(I6BBFA37(otherToken));
        object scratchValue = scratchCopy.O49ED917();
        object otherValue = other.O49ED917();
        int comparison;
        // Object operands are compared by reference. Equal references give one constant, a null
        // scratch value gives another, and any other mismatch gives 0.
        if (scratchValue != otherValue) {
            comparison = scratchValue == null ? -1984360936 : 0;
        } else {
            comparison = -2128872571;
        }
        F29A8F0A.PEAA23A2 comparisonValue = new F29A8F0A.BF3E65B1(comparison);
        F29A8F0A.PEAA23A2 one = new F29A8F0A.LFA9FE92((byte)1);
        int invertedComparison = ~comparisonValue.IBBB3532();
        int invertedOne = ~one.IBBB3532();
        // ~a | ~b equals ~(a & b), so this pushes the NAND of the comparison and 1.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(invertedComparison | invertedOne));

        short nextIndex = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 nextCopy = KB89A51C.HD0F6727(nextIndex).J12218AC();
        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        int nextValue = ~nextCopy.IBBB3532();
        // ~a & ~b equals ~(a | b), so this pushes the NOR of the popped value and the local.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(popped & nextValue));
    }

    private void J29EC083() {
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        int second = KB89A51C.AE0693AA().IBBB3532();
        int firstValue = first.IBBB3532();
        F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(second + firstValue);
        int third = ~KB89A51C.AE0693AA().IBBB3532();
        int sumValue = ~sum.IBBB3532();
        // NOR of the third popped value and the sum.
        F29A8F0A.PEAA23A2 combined = new F29A8F0A.BF3E65B1(third & sumValue);
        F29A8F0A.PEAA23A2 shiftCount = new F29A8F0A.LFA9FE92((byte)31);
        uint bits = combined.C52F8EA1();
        int shift = shiftCount.IBBB3532();
        // The zero-filling shift by 31 leaves only the sign bit. For example, 0x80000000 gives 1
        // and 0x7FFFFFFF gives 0.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)bits >>> shift));
    }

    private void C00A071A() {
        // The shift count is on top of the stack, so it is popped before the value being shifted;
        // swapping these pops would shift by the wrong operand.
        F29A8F0A.PEAA23A2 shiftOperand = KB89A51C.AE0693AA();
        uint bits = KB89A51C.AE0693AA().C52F8EA1();
        int shift = shiftOperand.IBBB3532();
        KB89A51C.L89DBB34(-1, new F29A8F0A.BF3E65B1((int)bits >>> shift));

        short localIndex = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 localCopy = KB89A51C.HD0F6727(localIndex).J12218AC();
        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        int localValue = ~localCopy.IBBB3532();
        F29A8F0A.PEAA23A2 masked = new F29A8F0A.BF3E65B1(popped & localValue);
        byte operand = AD004B06.I0B8C49A();
        F29A8F0A.PEAA23A2 operandValue = new F29A8F0A.LFA9FE92(operand);
        int maskedValue = masked.IBBB3532();
        int addend = operandValue.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(maskedValue + addend));

        localIndex = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 secondCopy = KB89A51C.HD0F6727(localIndex).J12218AC();
        int constant = AD004B06.O0096E95();
        F29A8F0A.PEAA23A2 constantValue = new F29A8F0A.BF3E65B1(constant);
        int secondValue = ~secondCopy.IBBB3532();
        int invertedConstant = ~constantValue.IBBB3532();
        // Pushes ~(local & constant).
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(secondValue | invertedConstant));

        localIndex = AD004B06.G3B02E80();
        F29A8F0A.PEAA23A2 thirdCopy = KB89A51C.HD0F6727(localIndex).J12218AC();
        int nextPopped = ~KB89A51C.AE0693AA().IBBB3532();
        int thirdValue = ~thirdCopy.IBBB3532();
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(nextPopped & thirdValue));

        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(AD004B06.O0096E95()));
        KB89A51C.H80E5739(KB89A51C.HD0F6727(-3).J12218AC());

        localIndex = AD004B06.G3B02E80();
        KB89A51C.H80E5739(KB89A51C.HD0F6727(localIndex).J12218AC());
    }
}
