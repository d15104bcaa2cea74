
public partial class F29A8F0A
{
    private void D82D4287()
    {
        byte operand = this.AD004B06.K6333086();
        this.KB89A51C.H80E5739(new LFA9FE92(operand));
        short index = this.AD004B06.K42FE93E();
        PEAA23A2 slot = this.KB89A51C.HD0F6727(index);
        PEAA23A2 value = slot.J12218AC();
        // The complement of an AE0693AA result and of the slot value are ANDed, which equals the
        // complement of their OR: with low bits 1100 and 1010, ~1100 & ~1010 keeps only 0001.
        int left = ~this.KB89A51C.AE0693AA().IBBB3532();
        int right = ~value.IBBB3532();
        this.KB89A51C.H80E5739(new BF3E65B1(left & right));
        // The fixed indexes -2 and then -1 go to HD0F6727 directly; they are not read as operands.
        slot = this.KB89A51C.HD0F6727(-2);
        this.KB89A51C.H80E5739(slot.J12218AC());
        slot = this.KB89A51C.HD0F6727(-1);
        value = slot.J12218AC();
        // Here the complements are ORed, which equals the complement of their AND: with 1100 and
        // 1010, the low bits become 0111.
        left = ~this.KB89A51C.AE0693AA().IBBB3532();
        right = ~value.IBBB3532();
        this.KB89A51C.H80E5739(new BF3E65B1(left | right));
    }

    private void DBA00233()
    {
        short index = this.AD004B06.D5A301AF();
        PEAA23A2 slot = this.KB89A51C.HD0F6727(index);
        PEAA23A2 value = slot.J12218AC();
        // Index 3 is fixed for L89DBB34, while the source slot index came from D5A301AF.
        this.KB89A51C.L89DBB34(3, value);
        int operand = this.AD004B06.H02728A5();
        new BF3E65B1(operand);
    }

    private void BF3FD78D()
    {
        PEAA23A2 top = this.KB89A51C.AE0693AA();
        // top is taken first, so the second AE0693AA result supplies left.
        int left = ~this.KB89A51C.AE0693AA().IBBB3532();
        int right = ~top.IBBB3532();
        this.KB89A51C.H80E5739(new BF3E65B1(left | right));
        // The do-while body runs before count is tested, so a count of 0 wraps to 255 on the first
        // decrement and the body runs 256 times.
        byte count = this.AD004B06.MC8B1930();
        short index;
        PEAA23A2 slot;
        do
        {
            index = this.AD004B06.IA839A2A();
            slot = this.KB89A51C.HD0F6727(index);
            this.KB89A51C.H80E5739(slot.J12218AC());
            index = this.AD004B06.IA839A2A();
            slot = this.KB89A51C.HD0F6727(index);
            PEAA23A2 value = slot.J12218AC();
            right = ~this.KB89A51C.AE0693AA().IBBB3532();
            left = ~value.IBBB3532();
            PEAA23A2 combined = new BF3E65B1(right & left);
            left = ~this.KB89A51C.AE0693AA().IBBB3532();
            right = ~combined.IBBB3532();
            this.KB89A51C.H80E5739(new BF3E65B1(left & right));
            count--;
        }
        while (count != 0);
        index = this.AD004B06.IA839A2A();
        slot = this.KB89A51C.AE0693AA();
        this.KB89A51C.L89DBB34(index, slot);
        this.KB89A51C.AE0693AA();
        index = this.AD004B06.IA839A2A();
        slot = this.KB89A51C.HD0F6727(index);
        this.KB89A51C.H80E5739(slot.J12218AC());
    }

    private void LA1A0B0A()
    {
        int operand = this.AD004B06.O0096E95();
        this.KB89A51C.H80E5739(new BF3E65B1(operand));
        byte smallOperand = this.AD004B06.I0B8C49A();
        // The byte is reinterpreted as signed, so 200 becomes -56.
        this.KB89A51C.H80E5739(new IB9D9A21((sbyte)smallOperand));
        operand = this.AD004B06.O0096E95();
        PEAA23A2 wrapped = new D6292AA6(I6BBFA37(operand));
        PEAA23A2 holder = new E189C284(wrapped.O49ED917(), this);
        this.KB89A51C.H80E5739(holder.AC13D431());
    }

    private void HC2BD437()
    {
        PEAA23A2 typeValue = this.KB89A51C.AE0693AA();
        PEAA23A2 target = this.KB89A51C.AE0693AA();
        // The first AE0693AA result supplies the type and the second the value to convert; the
        // cast throws InvalidCastException if O49ED917 does not return a System.Type.
        PEAA23A2 converted = target.A681AA88((System.Type)typeValue.O49ED917());
        short index = this.AD004B06.D9859B23();
        this.KB89A51C.L89DBB34(index, converted);
        byte operand = this.AD004B06.K117B20B();
        this.KB89A51C.H80E5739(new LFA9FE92(operand));
        int value = this.AD004B06.MA8FE9B1();
        this.KB89A51C.H80E5739(new D6292AA6(I6BBFA37(value)));
    }
}
