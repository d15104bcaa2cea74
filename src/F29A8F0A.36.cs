public partial class F29A8F0A {
    /// <summary>
    /// Three routines, each running a fixed sequence of steps against KB89A51C: values are taken
    /// with AE0693AA, results are handed to H80E5739, and slots are read with HD0F6727 and written
    /// with L89DBB34. Counts, slot indices and int operands are read in order from AD004B06, so the
    /// order of those reads must match how the operands are laid out. O39C4CAD combines pairs of
    /// values bitwise into G430389D results and mixes in slot loads and stores. O9B10486 hands on
    /// two converted int operands. LE327AA6 adds one to a value, then loads a slot and an int
    /// operand.
    /// </summary>
    private void O39C4CAD() {
        PEAA23A2 right = KB89A51C.AE0693AA();
        long left = ~KB89A51C.AE0693AA().I70C8989();
        long rightBits = ~right.I70C8989();
        // ~left & ~right is a bitwise NOR: for 12 and 10 it gives ~14, which is -15. Because right
        // is taken first, the second value taken becomes the left operand.
        KB89A51C.H80E5739(new G430389D(left & rightBits));

        byte count = AD004B06.L4353F8E();
        // The do-while runs its body before the test, so a count of 0 wraps the byte to 255 in an
        // unchecked context and the body runs 256 times.
        do {
            short index = AD004B06.FA8BB421();
            PEAA23A2 local = KB89A51C.HD0F6727(index);
            PEAA23A2 copy = local.J12218AC();
            long popped = ~KB89A51C.AE0693AA().I70C8989();
            long copied = ~copy.I70C8989();
            // ~a | ~b is a bitwise NAND: for 12 and 10 it gives ~8, which is -9.
            KB89A51C.H80E5739(new G430389D(popped | copied));
            index = AD004B06.FA8BB421();
            local = KB89A51C.HD0F6727(index);
            KB89A51C.H80E5739(local.J12218AC());
        } while (--count != 0);

        count = AD004B06.L4353F8E();
        do {
            PEAA23A2 top = KB89A51C.AE0693AA();
            long under = ~KB89A51C.AE0693AA().I70C8989();
            long over = ~top.I70C8989();
            KB89A51C.H80E5739(new G430389D(under | over));
        } while (--count != 0);

        short target = AD004B06.FA8BB421();
        PEAA23A2 value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(target, value);
        // The value taken here is discarded.
        KB89A51C.AE0693AA();
        target = AD004B06.FA8BB421();
        value = KB89A51C.AE0693AA();
        KB89A51C.L89DBB34(target, value);

        count = AD004B06.L4353F8E();
        do {
            short slot = AD004B06.FA8BB421();
            PEAA23A2 loaded = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(loaded.J12218AC());
        } while (--count != 0);

        count = AD004B06.L4353F8E();
        do {
            PEAA23A2 top = KB89A51C.AE0693AA();
            long under = ~KB89A51C.AE0693AA().I70C8989();
            long over = ~top.I70C8989();
            KB89A51C.H80E5739(new G430389D(under | over));
            short slot = AD004B06.FA8BB421();
            PEAA23A2 loaded = KB89A51C.HD0F6727(slot);
            KB89A51C.H80E5739(loaded.J12218AC());
        } while (--count != 0);

        // Slot -1 is a fixed index here, not one read from AD004B06.
        PEAA23A2 special = KB89A51C.HD0F6727(-1);
        PEAA23A2 specialCopy = special.J12218AC();
        long last = ~KB89A51C.AE0693AA().I70C8989();
        long specialBits = ~specialCopy.I70C8989();
        KB89A51C.H80E5739(new G430389D(last | specialBits));
    }

    private void O9B10486() {
        int operand = AD004B06.O0096E95();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
        operand = AD004B06.O0096E95();
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }

    private void LE327AA6() {
        PEAA23A2 one = new LFA9FE92(1);
        int value = KB89A51C.AE0693AA().IBBB3532();
        int step = one.IBBB3532();
        // The constant 1 goes through LFA9FE92 and IBBB3532, just like the taken value, before the
        // two are added.
        KB89A51C.H80E5739(new BF3E65B1(value + step));
        short index = AD004B06.IA839A2A();
        PEAA23A2 local = KB89A51C.HD0F6727(index);
        KB89A51C.H80E5739(local.J12218AC());
        int operand = AD004B06.H789B4B9();
        KB89A51C.H80E5739(new BF3E65B1(operand));
    }
}
