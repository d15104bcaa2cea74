    public partial class F29A8F0A
    {
        private void O221EE3B()
        {
            AD004B06.P125C2B0();
            short firstIndex = AD004B06.F31E7C28();
            F29A8F0A.PEAA23A2 firstLocal = KB89A51C.HD0F6727(firstIndex);
            KB89A51C.H80E5739(firstLocal.J12218AC());

            int constant = AD004B06.NF36CCA6();
            F29A8F0A.PEAA23A2 constantValue = new F29A8F0A.BF3E65B1(constant);
            int left = KB89A51C.AE0693AA().IBBB3532();
            int right = constantValue.IBBB3532();
            F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(left + right);

            int notLeft = ~KB89A51C.AE0693AA().IBBB3532();
            int notRight = ~sum.IBBB3532();
            // ~a & ~b is the bitwise NOR of the value from AE0693AA and the sum, so a result bit
            // is 1 only where both inputs have a 0.
            F29A8F0A.PEAA23A2 nor = new F29A8F0A.BF3E65B1(notLeft & notRight);

            byte shiftOperand = AD004B06.P125C2B0();
            F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(shiftOperand);
            // C52F8EA1 gives the bits as uint, so the shift below fills with zeros instead of
            // copying the sign bit; with bits 0x80000000 and an amount of 31 the result is 1,
            // where a signed shift would give -1.
            uint bits = nor.C52F8EA1();
            // The amount & 31 below keeps the shift count in 0..31; an amount of 33 shifts by 1.
            int amount = shift.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)(bits >> (amount & 31))));

            short secondIndex = AD004B06.F31E7C28();
            F29A8F0A.PEAA23A2 secondLocal = KB89A51C.HD0F6727(secondIndex);
            KB89A51C.H80E5739(secondLocal.J12218AC());
        }

        /// <summary>
        /// Pops two values, writes the second-popped into the first, discards one more, then
        /// pushes the constructed operand value.
        /// </summary>
        private void M91461B6()
        {
            F29A8F0A.PEAA23A2 target = KB89A51C.AE0693AA();
            F29A8F0A.PEAA23A2 source = KB89A51C.AE0693AA();
            target.HCA004A9(source);
            KB89A51C.AE0693AA();
            int operand = AD004B06.H02728A5();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(operand));
        }

        private void OD8EF91E()
        {
            F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
            int left = KB89A51C.AE0693AA().IBBB3532();
            int right = top.IBBB3532();
            F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(left + right);

            int notLeft = ~KB89A51C.AE0693AA().IBBB3532();
            int notRight = ~sum.IBBB3532();
            F29A8F0A.PEAA23A2 nor = new F29A8F0A.BF3E65B1(notLeft & notRight);

            // A shift of 31 keeps only the NOR's top bit, and that bit is set only when both NOR
            // inputs are non-negative: inputs 5 and 7 give 1, while -1 and 7 give 0.
            byte shiftOperand = 31;
            F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(shiftOperand);
            uint bits = nor.C52F8EA1();
            int amount = shift.IBBB3532();
            F29A8F0A.PEAA23A2 shifted = new F29A8F0A.BF3E65B1((int)(bits >> (amount & 31)));

            // The 0-or-1 result is stored through L89DBB34 rather than passed to H80E5739.
            short localIndex = AD004B06.D9859B23();
            KB89A51C.L89DBB34(localIndex, shifted);

            // Two operands are read one after the other: the first becomes the value written, and
            // the second is resolved through I6BBFA37 to build the reference that receives it.
            int firstOperand = AD004B06.MA8FE9B1();
            F29A8F0A.PEAA23A2 operandValue = new F29A8F0A.BF3E65B1(firstOperand);
            int secondOperand = AD004B06.MA8FE9B1();
            F29A8F0A.PEAA23A2 resolved = new F29A8F0A.D6292AA6(I6BBFA37(secondOperand));
            F29A8F0A.PEAA23A2 reference = new F29A8F0A.E189C284(resolved.O49ED917(), this);
            reference.HCA004A9(operandValue);
        }

        private void L381592F()
        {
            int constant = AD004B06.NA1F7235();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(constant));

            short firstIndex = AD004B06.H3AEFF83();
            F29A8F0A.PEAA23A2 firstLocal = KB89A51C.HD0F6727(firstIndex);
            F29A8F0A.PEAA23A2 firstCopy = firstLocal.J12218AC();
            int notLeft = ~KB89A51C.AE0693AA().IBBB3532();
            int notRight = ~firstCopy.IBBB3532();
            // The NOR of the value from AE0693AA and the copy of the first local is passed to
            // H80E5739.
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(notLeft & notRight));

            AD004B06.PB8154AE();

            short secondIndex = AD004B06.H3AEFF83();
            F29A8F0A.PEAA23A2 secondLocal = KB89A51C.HD0F6727(secondIndex);
            KB89A51C.H80E5739(secondLocal.J12218AC());

            F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
            notLeft = ~KB89A51C.AE0693AA().IBBB3532();
            notRight = ~top.IBBB3532();
            // NOR of the two values taken from AE0693AA.
            F29A8F0A.PEAA23A2 firstNor = new F29A8F0A.BF3E65B1(notLeft & notRight);

            notLeft = ~KB89A51C.AE0693AA().IBBB3532();
            notRight = ~firstNor.IBBB3532();
            // NOR of a third value x with firstNor equals ~x & (y | z), where y and z are
            // firstNor's inputs: bits set in either y or z and clear in x; with x = 0b100, y =
            // 0b110 and z = 0b001 the result is 0b011.
            F29A8F0A.PEAA23A2 secondNor = new F29A8F0A.BF3E65B1(notLeft & notRight);

            short targetIndex = AD004B06.H3AEFF83();
            KB89A51C.L89DBB34(targetIndex, secondNor);
        }

        private void F01E6395()
        {
            F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
            int notLeft = ~KB89A51C.AE0693AA().IBBB3532();
            int notRight = ~top.IBBB3532();
            // ~a | ~b is the bitwise NAND of the two values from AE0693AA, so a bit is 0 only
            // where both inputs have a 1.
            F29A8F0A.PEAA23A2 nand = new F29A8F0A.BF3E65B1(notLeft | notRight);

            byte operand = AD004B06.GD885A96();
            F29A8F0A.PEAA23A2 operandValue = new F29A8F0A.LFA9FE92(operand);
            int left = nand.IBBB3532();
            int right = operandValue.IBBB3532();
            // The byte operand is added to the NAND result, and that sum is then added to one more
            // value from AE0693AA; both int additions wrap on overflow unless arithmetic is
            // checked.
            F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(left + right);

            left = KB89A51C.AE0693AA().IBBB3532();
            right = sum.IBBB3532();
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
        }
    }
