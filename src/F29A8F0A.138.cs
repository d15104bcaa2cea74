public partial class F29A8F0A
{
    private void J90FA782()
    {
        // Operands pop in order: first is the top of the stack, the second pop on the next line is
        // the value beneath it.
        PEAA23A2 first = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long right = ~first.I70C8989();
        // ~a | ~b equals ~(a & b), so this stores the NAND of the two popped values.
        PEAA23A2 result = new G430389D(left | right);
        short slot = AD004B06.G3B02E80();
        PEAA23A2 item = result;
        KB89A51C.L89DBB34(slot, item);

        slot = AD004B06.G3B02E80();
        item = KB89A51C.HD0F6727(slot);
        result = item.J12218AC();
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~result.I70C8989();
        // ~a & ~b equals ~(a | b), the NOR of the popped value and the slot copy.
        KB89A51C.H80E5739(new G430389D(left & right));

        byte raw = AD004B06.I0B8C49A();
        KB89A51C.H80E5739(new LFA9FE92(raw));

        slot = -1;
        item = KB89A51C.HD0F6727(slot);
        PEAA23A2 copy = item.J12218AC();
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~copy.I70C8989();
        KB89A51C.H80E5739(new G430389D(right & left));

        byte count = AD004B06.I0B8C49A();
        // Do-while runs at least once; a count byte of 0 wraps to 255 on decrement, giving 256
        // iterations.
        do
        {
            slot = AD004B06.G3B02E80();
            item = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(item.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 second = KB89A51C.AE0693AA();
        right = ~KB89A51C.AE0693AA().I70C8989();
        left = ~second.I70C8989();
        result = new G430389D(right | left);
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~result.I70C8989();
        KB89A51C.H80E5739(new G430389D(left & right));

        count = AD004B06.I0B8C49A();
        do
        {
            slot = AD004B06.G3B02E80();
            item = KB89A51C.AE0693AA();
            KB89A51C.L89DBB34(slot, item);
            count--;
        }
        while (count != 0);

        raw = AD004B06.I0B8C49A();
        // The cast sign-extends, so a raw byte of 0xFF adds -1.
        result = new IB9D9A21((sbyte)raw);
        int top = KB89A51C.AE0693AA().IBBB3532();
        int operand = result.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(top + operand));

        slot = AD004B06.G3B02E80();
        item = KB89A51C.HD0F6727(slot);
        copy = item.J12218AC();
        int immediate = AD004B06.O0096E95();
        PEAA23A2 loaded = new BF3E65B1(immediate);
        operand = ~copy.IBBB3532();
        top = ~loaded.IBBB3532();
        // NAND of the slot copy and the immediate.
        KB89A51C.H80E5739(new BF3E65B1(operand | top));

        slot = -1;
        item = KB89A51C.HD0F6727(slot);
        KB89A51C.H80E5739(item.J12218AC());
    }
}
