public partial class F29A8F0A
{
    private void C4BB422E()
    {
        int operand = AD004B06.NF36CCA6();
        PEAA23A2 constant = new BF3E65B1(operand);
        // ~x | ~c equals ~(x & c), a NAND of the popped value and the operand. For example, x=6
        // and c=3 give ~2 = -3.
        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        int inverted = ~constant.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(popped | inverted));

        PEAA23A2 copy = KB89A51C.HD0F6727(-1).J12218AC();
        popped = ~KB89A51C.AE0693AA().IBBB3532();
        inverted = ~copy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(popped | inverted));

        operand = AD004B06.NF36CCA6();
        KB89A51C.H80E5739(new BF3E65B1(operand));

        byte count = AD004B06.P125C2B0();
        // The do-while runs at least once. A count of 0 wraps the byte to 255 on decrement, giving
        // 256 iterations.
        do
        {
            short index = AD004B06.F31E7C28();
            KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
            count--;
        }
        while (count != 0);

        count = AD004B06.P125C2B0();
        // Each pass folds the top two entries into one NAND result, so the stack shrinks by one
        // per pass. It needs count+1 entries available.
        do
        {
            PEAA23A2 top = KB89A51C.AE0693AA();
            int second = ~KB89A51C.AE0693AA().IBBB3532();
            int first = ~top.IBBB3532();
            KB89A51C.H80E5739(new BF3E65B1(second | first));
            count--;
        }
        while (count != 0);

        PEAA23A2 slot = KB89A51C.HD0F6727(-1).J12218AC();
        // ~a & ~b equals ~(a | b), a NOR. The result is then added to the next popped value, and
        // the int addition wraps on overflow.
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~slot.IBBB3532();
        PEAA23A2 masked = new BF3E65B1(left & right);
        left = KB89A51C.AE0693AA().IBBB3532();
        right = masked.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(left + right);
        short target = AD004B06.F31E7C28();
        KB89A51C.L89DBB34(target, sum);

        operand = AD004B06.NF36CCA6();
        PEAA23A2 resolved = new D6292AA6(I6BBFA37(operand));
        PEAA23A2 receiver = new E189C284(resolved.O49ED917(), this);
        PEAA23A2 value = KB89A51C.AE0693AA();
        receiver.HCA004A9(value);
    }

    private void HE0BE00A()
    {
        PEAA23A2 top = KB89A51C.AE0693AA();
        // OR is commutative, so the order the two entries are popped does not change the NAND
        // result.
        int second = ~KB89A51C.AE0693AA().IBBB3532();
        int first = ~top.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(second | first);
        int third = KB89A51C.AE0693AA().IBBB3532();
        int mixed = combined.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(third + mixed));

        PEAA23A2 slot = KB89A51C.HD0F6727(-1).J12218AC();
        int popped = ~KB89A51C.AE0693AA().IBBB3532();
        int stored = ~slot.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(popped | stored));

        short index = AD004B06.J72AFA1E();
        PEAA23A2 local = KB89A51C.HD0F6727(index).J12218AC();
        PEAA23A2 constant = new BF3E65B1(AD004B06.E49F0394());
        int localValue = local.IBBB3532();
        int constantValue = constant.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(localValue + constantValue);

        popped = ~KB89A51C.AE0693AA().IBBB3532();
        int summed = ~sum.IBBB3532();
        // This is a NOR of the popped value with local+constant.
        KB89A51C.H80E5739(new BF3E65B1(popped & summed));
    }

    private void L236488E()
    {
        short index = AD004B06.I781F008();
        // Pops the top entry and stores it in the local slot given by the operand.
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(index, value);
    }
}
