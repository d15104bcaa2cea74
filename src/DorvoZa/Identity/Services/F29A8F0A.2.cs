    public partial class F29A8F0A
    {
        private void D1870335()
        {
            // Counts are read as a byte, and the do-while body runs before the test, so a count of
            // 0 is decremented to 255 and wraps, giving 256 passes instead of none.
            byte count = AD004B06.GD885A96();
            do
            {
                short index = AD004B06.D5A301AF();
                PEAA23A2 local = KB89A51C.HD0F6727(index);
                KB89A51C.H80E5739(local.J12218AC());
                count--;
            }
            while (count != 0);

            // The second count is read the same way and also runs at least once.
            count = AD004B06.GD885A96();
            do
            {
                int token = AD004B06.H02728A5();
                // Each token is turned into a value through I6BBFA37 and wrapped in D6292AA6
                // before being pushed with H80E5739.
                KB89A51C.H80E5739(new D6292AA6(I6BBFA37(token)));
                count--;
            }
            while (count != 0);

            PEAA23A2 first = KB89A51C.AE0693AA();
            PEAA23A2 second = KB89A51C.AE0693AA();
            // The result of O49ED917 on the first value taken and the second value itself are
            // combined in G22973B1.
            PEAA23A2 combined = new G22973B1(first.O49ED917(), second);
            KB89A51C.H80E5739(combined.AC13D431());

            PEAA23A2 current = KB89A51C.HD0F6727(-1);
            PEAA23A2 copy = current.J12218AC();
            int resolvedToken = AD004B06.H02728A5();
            PEAA23A2 resolved = new D6292AA6(I6BBFA37(resolvedToken));
            object left = copy.O49ED917();
            object right = resolved.O49ED917();

            int result;
            // Objects compared with == use reference equality, so two distinct but equal objects
            // never match; both null gives 790691854, a null left against a non-null right gives
            // -1054791642, and any other mismatch gives 0.
            if (left == right)
            {
                result = 790691854;
            }
            else if (left == null)
            {
                result = -1054791642;
            }
            else
            {
                result = 0;
            }

            KB89A51C.H80E5739(new BF3E65B1(result));
            byte flag = AD004B06.GD885A96();
            // The trailing byte operand is read after the comparison result has been pushed.
            KB89A51C.H80E5739(new LFA9FE92(flag));
        }

        private void J1A6C89C()
        {
            PEAA23A2 top = KB89A51C.AE0693AA();
            // Negating both operands and ANDing them equals ~(a | b), a bitwise NOR: 5 and 3 give
            // ~7, which is -8.
            long below = ~KB89A51C.AE0693AA().I70C8989();
            long above = ~top.I70C8989();
            KB89A51C.H80E5739(new G430389D(below & above));

            PEAA23A2 current = KB89A51C.HD0F6727(-1);
            PEAA23A2 copy = current.J12218AC();
            PEAA23A2 operand = new G430389D(AD004B06.DA124095());
            PEAA23A2 total = new G430389D(copy.I70C8989() + operand.I70C8989());
            long other = ~KB89A51C.AE0693AA().I70C8989();
            long totalBits = ~total.I70C8989();
            PEAA23A2 combined = new G430389D(other & totalBits);

            PEAA23A2 shiftValue = new LFA9FE92(63);
            ulong bits = combined.H802258D();
            int shift = shiftValue.IBBB3532();
            // Shifting by 63 keeps only the sign bit, so the value is 1 when combined is negative,
            // meaning other and total were both non-negative, and 0 otherwise.
            PEAA23A2 shifted = new G430389D((long)bits >>> (shift & 63));
            // The 0-or-1 value is passed to L89DBB34 with -4 rather than pushed.
            KB89A51C.L89DBB34(-4, shifted);

            byte count = AD004B06.I0B8C49A();
            do
            {
                short index = AD004B06.G3B02E80();
                PEAA23A2 local = KB89A51C.HD0F6727(index);
                KB89A51C.H80E5739(local.J12218AC());
                count--;
            }
            while (count != 0);

            top = KB89A51C.AE0693AA();
            below = ~KB89A51C.AE0693AA().I70C8989();
            above = ~top.I70C8989();
            KB89A51C.H80E5739(new G430389D(below & above));

            short slot = AD004B06.G3B02E80();
            PEAA23A2 slotValue = KB89A51C.HD0F6727(slot);
            PEAA23A2 slotCopy = slotValue.J12218AC();
            long popped = ~KB89A51C.AE0693AA().I70C8989();
            long slotBits = ~slotCopy.I70C8989();
            // ~a | ~b equals ~(a & b), a bitwise NAND: 6 and 3 share bit 1, giving ~2, which is
            // -3.
            KB89A51C.H80E5739(new G430389D(popped | slotBits));

            // This count has the same wraparound as the others, so a 0 gives 256 passes.
            count = AD004B06.I0B8C49A();
            do
            {
                short index = AD004B06.G3B02E80();
                PEAA23A2 local = KB89A51C.HD0F6727(index);
                KB89A51C.H80E5739(local.J12218AC());
                count--;
            }
            while (count != 0);

            top = KB89A51C.AE0693AA();
            below = ~KB89A51C.AE0693AA().I70C8989();
            above = ~top.I70C8989();
            KB89A51C.H80E5739(new G430389D(below & above));

            short lastSlot = AD004B06.G3B02E80();
            PEAA23A2 lastValue = KB89A51C.HD0F6727(lastSlot);
            KB89A51C.H80E5739(lastValue.J12218AC());
        }
    }
