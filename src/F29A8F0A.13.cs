public partial class F29A8F0A
{
    /// <summary>
    /// Reads, in order, a type token, a 32-bit mask operand, a 32-bit offset, a shift-count operand
    /// and a second type token, so the operand order here must match the instruction encoding.
    /// </summary>
    private void ExecuteTypeMatchShiftConvert()
    {
        var typeToken = AD004B06.D7B97530();
        PEAA23A2 expectedType = new D6292AA6(I6BBFA37(typeToken));
        object value = KB89A51C.AE0693AA().O49ED917();
        object expected = expectedType.O49ED917();

        int match;
        // This is reference equality on boxed objects, so equal values in separate boxes fall to
        // the non-null branch.
        if (value == expected)
        {
            match = 495213442;
        }
        else if (value != null)
        {
            match = 0;
        }
        else
        {
            match = -1818166775;
        }

        PEAA23A2 matchValue = new BF3E65B1(match);
        PEAA23A2 maskValue = new LFA9FE92(AD004B06.D82837BB());
        var matchInverted = ~matchValue.IBBB3532();
        var maskInverted = ~maskValue.IBBB3532();
        // ~a | ~b is NAND of the match code and the mask.
        KB89A51C.H80E5739(new BF3E65B1(matchInverted | maskInverted));

        var scratch = KB89A51C.HD0F6727(-1).J12218AC();
        var top = ~KB89A51C.AE0693AA().IBBB3532();
        var scratchInverted = ~scratch.IBBB3532();
        // ~a & ~b is NOR of the popped value and the last scratch slot.
        KB89A51C.H80E5739(new BF3E65B1(top & scratchInverted));

        var scratchAgain = KB89A51C.HD0F6727(-1).J12218AC();
        PEAA23A2 offset = new BF3E65B1(AD004B06.D7B97530());
        var scratchValue = scratchAgain.IBBB3532();
        var offsetValue = offset.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(scratchValue + offsetValue);

        var popped = ~KB89A51C.AE0693AA().IBBB3532();
        var sumInverted = ~sum.IBBB3532();
        PEAA23A2 masked = new BF3E65B1(popped & sumInverted);

        PEAA23A2 shiftCount = new LFA9FE92(AD004B06.D82837BB());
        var bits = masked.C52F8EA1();
        var count = shiftCount.IBBB3532();
        // Masking with 31 keeps the shift within 0..31, as C# does for int shifts. With >>>, the
        // vacated high bits fill with zeros: a count of 4 turns 0x80000000 into 0x08000000.
        PEAA23A2 shifted = new BF3E65B1((int)bits >>> (count & 31));

        PEAA23A2 targetType = new D6292AA6(I6BBFA37(AD004B06.D7B97530()));
        KB89A51C.H80E5739(shifted.A681AA88((System.Type)targetType.O49ED917()));
    }

    private void ExecuteShiftRightUnsignedNor()
    {
        PEAA23A2 countValue = KB89A51C.AE0693AA();
        var value = KB89A51C.AE0693AA().C52F8EA1();
        var count = countValue.IBBB3532();
        // The count was pushed after the value, so it is popped first.
        KB89A51C.H80E5739(new BF3E65B1((int)value >>> (count & 31)));

        var scratch = KB89A51C.HD0F6727(-1).J12218AC();
        var top = ~KB89A51C.AE0693AA().IBBB3532();
        var scratchInverted = ~scratch.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top & scratchInverted));
    }

    private void ExecuteNorAddSequence()
    {
        PEAA23A2 right = KB89A51C.AE0693AA();
        var leftInverted = ~KB89A51C.AE0693AA().IBBB3532();
        var rightInverted = ~right.IBBB3532();
        PEAA23A2 nor = new BF3E65B1(leftInverted & rightInverted);

        // The operand byte is sign-extended, so 0xFF adds -1.
        PEAA23A2 addend = new IB9D9A21((sbyte)AD004B06.I0B8C49A());
        var norValue = nor.IBBB3532();
        var addendValue = addend.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(norValue + addendValue));

        var scratch = KB89A51C.HD0F6727(-1).J12218AC();
        PEAA23A2 operand = new BF3E65B1(AD004B06.O0096E95());
        var scratchInverted = ~scratch.IBBB3532();
        var operandInverted = ~operand.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(scratchInverted | operandInverted));

        var local = KB89A51C.HD0F6727(AD004B06.G3B02E80()).J12218AC();
        var top = ~KB89A51C.AE0693AA().IBBB3532();
        var localInverted = ~local.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top & localInverted));

        // Reads a second 32-bit operand after the one used above.
        KB89A51C.H80E5739(new BF3E65B1(AD004B06.O0096E95()));
    }
}
