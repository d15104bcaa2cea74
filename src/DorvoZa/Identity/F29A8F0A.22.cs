
public partial class F29A8F0A
{
    private void A4B13137()
    {
        PEAA23A2 first = KB89A51C.AE0693AA();
        PEAA23A2 second = KB89A51C.AE0693AA();
        PEAA23A2 keyed = new G22973B1(first.O49ED917(), second);
        PEAA23A2 current = keyed.AC13D431();
        object left = KB89A51C.AE0693AA().O49ED917();
        object right = current.O49ED917();
        int flag = 0;
        // Objects are compared by reference, so two boxed values that are equal but separate give
        // neither flag.
        if (left == right)
        {
            flag = -878931696;
        }
        else if (left == null)
        {
            flag = 1396222985;
        }

        PEAA23A2 flagValue = new BF3E65B1(flag);
        PEAA23A2 shiftValue = new LFA9FE92(4);
        uint raw = flagValue.C52F8EA1();
        int shift = shiftValue.IBBB3532();
        // The unsigned shift fills with zeros; a flag of 0 stays 0 after the shift.
        PEAA23A2 shifted = new BF3E65B1((int)raw >>> shift);
        PEAA23A2 one = new LFA9FE92(1);
        // By De Morgan, ~a | ~b equals ~(a & b), so this pushes the NAND of the shifted flag and
        // 1.
        int lhs = ~shifted.IBBB3532();
        int rhs = ~one.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(lhs | rhs));

        short index = AD004B06.K42FE93E();
        PEAA23A2 slot = KB89A51C.HD0F6727(index);
        PEAA23A2 slotCopy = slot.J12218AC();
        lhs = ~KB89A51C.AE0693AA().IBBB3532();
        rhs = ~slotCopy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(lhs | rhs));

        byte width = AD004B06.K6333086();
        KB89A51C.H80E5739(new LFA9FE92(width));

        byte count = AD004B06.K6333086();
        // The body always runs at least once. A count byte of 0 wraps to 255 on the first
        // decrement, giving 256 pushes.
        do
        {
            index = AD004B06.K42FE93E();
            PEAA23A2 argument = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(argument.J12218AC());
            count--;
        }
        while (count != 0);

        PEAA23A2 top = KB89A51C.AE0693AA();
        // ~a & ~b equals ~(a | b), so this takes the NOR of the two topmost values.
        lhs = ~KB89A51C.AE0693AA().IBBB3532();
        rhs = ~top.IBBB3532();
        PEAA23A2 combined = new BF3E65B1(lhs & rhs);
        rhs = KB89A51C.AE0693AA().IBBB3532();
        lhs = combined.IBBB3532();
        // Int addition wraps on overflow, because it is unchecked by default.
        KB89A51C.H80E5739(new BF3E65B1(rhs + lhs));

        index = AD004B06.K42FE93E();
        slot = KB89A51C.HD0F6727(index);
        slotCopy = slot.J12218AC();
        rhs = ~KB89A51C.AE0693AA().IBBB3532();
        lhs = ~slotCopy.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(rhs & lhs));

        slot = KB89A51C.HD0F6727(-1);
        PEAA23A2 special = slot.J12218AC();
        int operand = AD004B06.I0B3001D();
        PEAA23A2 operandValue = new BF3E65B1(operand);
        rhs = special.IBBB3532();
        lhs = operandValue.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(rhs + lhs);
        lhs = ~KB89A51C.AE0693AA().IBBB3532();
        rhs = ~sum.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(lhs & rhs));
    }

    private void DD168B8D()
    {
        PEAA23A2 target = KB89A51C.AE0693AA();
        PEAA23A2 source = KB89A51C.AE0693AA();
        // The first pop is the top of the stack, so the target sat above the source.
        target.HCA004A9(source);

        byte count = AD004B06.PB8154AE();
        do
        {
            short index = AD004B06.H3AEFF83();
            PEAA23A2 slot = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(slot.J12218AC());
            count--;
        }
        while (count != 0);

        int operand = AD004B06.NA1F7235();
        PEAA23A2 operandValue = new BF3E65B1(operand);
        int top = KB89A51C.AE0693AA().IBBB3532();
        int added = operandValue.IBBB3532();
        PEAA23A2 sum = new BF3E65B1(top + added);
        int lhs = ~KB89A51C.AE0693AA().IBBB3532();
        int rhs = ~sum.IBBB3532();
        KB89A51C.H80E5739(new BF3E65B1(lhs & rhs));
    }
}
