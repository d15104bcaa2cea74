public partial class F29A8F0A {
    /// <summary>
    /// Combines integers obtained through KB89A51C bitwise, and reads and writes a PEAA23A2 at a
    /// short index, with each step chosen by state. Each pass of the while loop takes state modulo
    /// 10 and jumps to one labelled block, and each block sets state again before continue returns
    /// to the switch. The loop is left only through case 9, which jumps to L18. Blocks pass their
    /// results through the shared locals left, right, index, low, high, value, copy, combined and
    /// merged, so a block that reads one of them depends on an earlier block having set it.
    /// </summary>
    void H1926B81() {
        int left = default, right = default;
        short index = default;
        byte low = default, high = default;
        PEAA23A2 value = default, copy = default, combined = default, merged = default;
        ushort state = 65182;
        // state - state is 0, so ~0 is -1 and the division gives -791243169; adding 791296949
        // leaves 53780. Since 53780 % 10 is 0, the first pass takes case 0 and falls through to
        // the code below the switch.
        state = (ushort)(791296949 + 791243169 / ~(state - state));
        while (true) {
            // The ushort state is divided by a uint, so the remainder is unsigned and always in
            // 0..9, one case per value.
            switch (state % 10u) {
                case 0:
                    // This break leaves only the switch, not the loop, so control carries on below
                    // it.
                    break;
                case 1:
                    goto L0;
                case 2:
                    goto L1;
                case 3:
                    goto L5;
                case 4:
                    goto L8;
                case 5:
                    goto L9;
                case 6:
                    goto L11;
                case 7:
                    goto L14;
                case 8:
                    goto L16;
                case 9:
                    goto L18;
            }
            // On the first pass 1530356911 / 53780 is 28455, and subtracting -36727 gives 65182,
            // the value state was declared with.
            state = (ushort)(1530356911 / state - -36727);
            // Two successive calls to AE0693AA supply the operands: right comes from the first
            // result (top) and left from the second, each converted by IBBB3532 and complemented.
            PEAA23A2 top = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~top.IBBB3532();
            if (~((437878316 >> state) / ~(41245 > state ? 1 : 0)) == 285344784 * state) {
                goto L3;
            }
            state = (ushort)(-((state >> state) / -1423432410) / ~((state & -433558744) >> state) + 16791);
            continue;
            L0:
            ;
            state = (ushort)(state - 781754498 - -781802889);
            // left & right is ~a & ~b, which by De Morgan equals ~(a | b), so the complement of
            // the OR of the two integers is wrapped in BF3E65B1 and passed to H80E5739.
            KB89A51C.H80E5739(new BF3E65B1(left & right));
            low = (byte)(state + (state + state) << (-35081621 ^ state) >>>
                              ((int)((uint)state / (uint)state) >> state / 2048442506 <
                               -1825490633
                                  ? 1
                                  : 0));
            index = (short)((int)(0u / (uint)~low % (uint)(state - (state << 29))) *
                               (state ^ -1290668798) ^ 65532);
            state = (ushort)(1980297112 >> -(state >>> low & (low & state)));
            if (~(-low ^ state) >= (state | 577569152)) {
                goto L7;
            }
            state =
                (ushort)((int)((uint)(state << 6) % 12132759u) % (state / ~low) ^ 7322);
            continue;
            L1:
            ;
            state = (ushort)(~((low * low >>> low) * ((2661651853u < low ? 1 : 0) + 1847542672 * state)) - -61337);
            L2:
            ;
            // value becomes the PEAA23A2 that HD0F6727 returns for the current index.
            value = KB89A51C.HD0F6727(index);
            L3:
            ;
            L4:
            ;
            if (2005876367 / (~low / (state > (uint)(low / -710763108) ? 1 : 0)) >
                0 % (1007543218 >> state)) {
                goto L2;
            }
            low = (byte)(-1163667425 * low);
            if ((uint)(state / (low ^ -1128363849)) >
                ((uint)(state + state) % 3171377081u & (byte)state)) {
                goto L12;
            }
            state = (ushort)(state * 515698055 ^ -1578188927);
            continue;
            L5:
            ;
            state = (ushort)(low - -61336);
            // copy keeps value's J12218AC result for L8, which pairs it with a newly obtained
            // value.
            copy = value.J12218AC();
            L6:
            ;
            high = (byte)(uint.MaxValue % (uint)((low % -1761125742 | -1488979926) << 8));
            L7:
            ;
            if (low << -(high % -13890382) >
                -((low & state) / (high == high ? 1 : 0) - 1646717608)) {
                goto L17;
            }
            state = (ushort)(-1183182472 << high >> (state ^ -1718983143));
            if (high < (-1129387124 >>> high) + high << 28) {
                goto L13;
            }
            // high * 0 is 0, so state becomes 21424, and 21424 % 10 is 4, so the next dispatch
            // goes to L8.
            state = (ushort)(high * 0 - -21424);
            continue;
            L8:
            ;
            state = (ushort)(18134 ^ 2049506061 % (2016173607 >>> low) % state);
            // The saved copy supplies right, and a fresh AE0693AA result supplies left, both
            // complemented, ready for the OR at L9.
            PEAA23A2 saved = copy;
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~saved.IBBB3532();
            state -= 16;
            if ((low | 9501) <
                high >> 1991832507 - state >>>
                ((high < 413124389 ? 1 : 0) >> 2021704205 - low)) {
                goto L7;
            }
            low = (byte)(-258411481 * state);
            state =
                (ushort)(((37156002 + low & high) >> (low >>> 7)) - -48000);
            continue;
            L9:
            ;
            // state is below 65536, so shifting it right by 25 leaves 0, and state becomes 0 ^
            // 65520, which is 65520.
            state = (ushort)(state >>> 25 ^ 65520);
            do {
                // right | left is ~x | ~y, which by De Morgan equals ~(x & y), so combined holds
                // the complement of the AND of the pair.
                combined = new BF3E65B1(right | left);
                high =
                    (byte)((uint)((18301338 >>> low) / low) % 436207616u /
                           (uint)(-668824910 - (188485799 ^ high | 1304428439)));
            } while ((low / 2124869642 / 360714036 % -751471839 ^ 698445241) <
                     state / ~high / -565248);
            L10:
            ;
            state = (ushort)(high +
                                ((low + -701698801) % ~(high / -1825240544) &
                                 405788195 / state));
            state = (ushort)((uint)(state - -29733606) <
                                (uint)(-(low ^ high | state))
                ? 1
                : 0);
            state = (ushort)(~state + (-620321020 >>> -76962211 + high) + 35492);
            continue;
            L11:
            ;
            state = (ushort)((356230967 <
                                 high << 1855606021 %
                                 (low * 1773192350)
                    ? 1
                    : 0) - -1);
            L12:
            ;
            // combined goes back through IBBB3532 and is complemented into left, while a new
            // AE0693AA result fills right, the reverse of the assignment order used at the top of
            // the loop.
            PEAA23A2 operand = combined;
            right = ~KB89A51C.AE0693AA().IBBB3532();
            left = ~operand.IBBB3532();
            high = (byte)(1781391037u +
                               (uint)(high << 15 & 1420119075) /
                               ((uint)(state + 1276214680) %
                                (uint)(low + high)));
            L13:
            ;
            if ((uint)(state | -821138132) % (uint)~(-895096576 % state) ==
                0u) {
                goto L15;
            }
            state =
                (ushort)(((-608881503 |
                            state << 16) ==
                           low
                    ? 1
                    : 0) - -18337);
            continue;
            L14:
            ;
            state = (ushort)(240242778 ^ low ^ 240242891);
            // left | right again gives ~(x & y) for the current pair, and merged is copied into
            // value further down for the store at L17.
            merged = new BF3E65B1(left | right);
            L15:
            ;
            if (33087 >> low - -494645750 ==
                0) {
                goto L6;
            }
            state =
                (ushort)(state /
                         (uint)((-1423065424 | state) /
                                high * -407109703));
            state = (ushort)(-1734802338 * high);
            index = (short)(-1342111746 ^
                               (high << (high & state)) * 654311424);
            // value takes merged, so the L17 store writes this result at the index computed just
            // above.
            value = merged;
            if (((uint)(state + -80482404 >> high) > low ? 1 : 0) ==
                (low > 1477925656u ? 1 : 0) + -1071361216) {
                goto L4;
            }
            state =
                (ushort)((-4 & (1805724681 & ~low)) -
                         1805674502);
            continue;
            L16:
            ;
            state =
                (ushort)(14694 +
                         (low + (state << low) >>> low >>
                          high));
            L17:
            ;
            // L89DBB34 receives index and value, where value was set either by the HD0F6727 read
            // or from merged.
            KB89A51C.L89DBB34(index, value);
            if (high / (uint)(939555470 << state) != 0u) {
                goto L10;
            }
            state = (ushort)(low - 1324602729 - -1324613774);
        }

        L18:
        ;
        // Reached only from case 9, this assignment is the last step before the method returns.
        state = (ushort)((high << 0 >> high) * state - -14694);
    }

    /// <summary>
    /// Reads a byte flag, an int number and a short index from AD004B06, builds a D6292AA6 from
    /// I6BBFA37(number), and converts a value obtained from KB89A51C with A681AA88. The target
    /// System.Type is taken from current's O49ED917. The converted value is stored with L89DBB34,
    /// and another byte from GD885A96 is wrapped in LFA9FE92 and passed to H80E5739. Dispatch at L0
    /// takes state modulo 12 in the same manner as above. At L19 a nonzero flag starts another
    /// round at L1, while a zero flag falls through to L20, where the method ends.
    /// </summary>
    void M6A13B0F() {
        int number = default;
        PEAA23A2 converted = default, source = default;
        short index = default;
        byte flag = default, raw = default;
        PEAA23A2 created = default, current = default;
        short state = 0;
        // state is 0, so both sides are 0, the branch is skipped, and 0 % 12 sends the first
        // dispatch on to the flag read.
        if (state * 346 <
            (state &
             45793577 / ~((uint)state < (uint)state ? 1 : 0))) {
            goto L18;
        }
        L0:
        ;
        // Casting the short to uint keeps the remainder in 0..11 even for a negative state; -1
        // becomes 4294967295, which is 3 modulo 12.
        switch ((uint)state % 12u) {
            case 0:
                break;
            case 1:
                goto L4;
            case 2:
                goto L7;
            case 3:
                goto L8;
            case 4:
                goto L9;
            case 5:
                goto L11;
            case 6:
                goto L12;
            case 7:
                goto L13;
            case 8:
                goto L15;
            case 9:
                goto L16;
            case 10:
                goto L17;
            case 11:
                goto L19;
        }

        flag = AD004B06.GD885A96();
        L1:
        ;
        if (-(840346119u > (uint)state % (uint)~state ? 1 : 0) -
            537967919 >= (int)((uint)(state >> 28 == 297311635 ? 1 : 0) /
                               (uint)((uint)(-1632065096 >>> state |
                                             (int)((uint)state / (uint)~state)) >
                                      (uint)(state * 1563010444 % 1073741824) ? 1 : 0))) {
            goto L5;
        }
        L2:
        ;
        number = AD004B06.H02728A5();
        if (-(-592879090 - state & state) ==
            ((int)(3959587389u % (uint)~((uint)state > (uint)(state - -1792391168) ? 1 : 0))
             ^ state + state)) {
            goto L14;
        }
        L3:
        ;
        // A short divided by 163077290 is always 0, ~0 is -1, and -1 & 1 is 1. The test below then
        // compares 1 with 18965485 and fails, so control returns to L0 with state 1 and dispatches
        // to L4.
        state = (short)(~(state / 163077290) & 1);
        if ((uint)((int)((uint)(state >> 0) % 3915837002u) % 2) >
            (uint)(18965484 + state)) {
            goto L10;
        }

        goto L0;
        L4:
        ;
        // created is what L7 copies into current, whose O49ED917 result selects the type used at
        // L10.
        created = new D6292AA6(I6BBFA37(number));
        L5:
        ;
        state = (short)(state / ~(state *
                                        (int)(1637067310u / (uint)(-1560018247 >> state))));
        L6:
        ;
        state = (short)(-391781242 + state);
        if (((int)(1605738431u + 75736638u % (uint)state) ^
             2059293999 / ~(state >> state)) ==
            0) {
            goto L1;
        }
        state = (short)(state + 1706947635);
        state = (short)(state % -1232723104 % 2134512792 + 15206);
        goto L0;
        L7:
        ;
        state = (short)(-10055 +
                           ~((int)((uint)(504165170 + state) / 1635951798u) *
                             state));
        current = created;
        if ((-600720465 >>> (-1288548971 | state)) -
            (ushort)state ==
            0) {
            goto L5;
        }
        state = (short)((-state >>> ((int)(3417363481u / (uint)state) << 0 | -475329098)) -
                           -
                           21939);
        goto L0;
        L8:
        ;
        state = (short)(799403703 + (state << 20) * state ^ 499791375);
        source = KB89A51C.AE0693AA();
        state = (short)(-1601389805 >> (int)(2956895799u % (uint)state));
        if ((uint)(state - (byte)state) / (uint)state ==
            219180566u / (uint)state - 4281957229u << 17) {
            goto L19;
        }
        state = (short)((uint)(1696026666 | state << state) %
                           (uint)(~(-4453484 << state) - state));
        if ((state &
             -(632115513 - state - state)) ==
            0) {
            goto L18;
        }
        state = (short)((state | 1001528717) - 1001508883);
        goto L0;
        L9:
        ;
        state = (short)(12862 + ((state |
                                     (-174423120 |
                                      state)) / 799564571 ==
                                    (short)(-78008837 >> -1095723509 - state)
            ? 1
            : 0));
        L10:
        ;
        // The O49ED917 result of current is cast to System.Type and passed to A681AA88 on source,
        // the value obtained at L8.
        converted = source.A681AA88((System.Type)current.O49ED917());
        state = (short)((uint)(-1105343186 ^ state) % (uint)state ^ 1720997433u ^ 2599709651u);
        if ((uint)~state >
            ~((uint)((state <<
                      24) + -553056611) /
              (uint)(-state))) {
            goto L18;
        }
        state = (short)(-283386718 + 1894026867 % (state << 24));
        goto L0;
        L11:
        ;
        state = (short)((state & -state) + 13519);
        index = AD004B06.D5A301AF();
        if (-192206165 == state) {
            goto L20;
        }
        if (state == 0) {
            goto L19;
        }
        state = (short)(25987 ^
                           (632603543 >
                            (59071761 ^ state + state) - (state >>> 26)
                               ? 1
                               : 0));
        goto L0;
        L12:
        ;
        state = (short)(13520 + ~(state << 12) / -1498574080);
        // current is replaced by the converted value, so the store at L14 writes it instead of
        // created.
        current = converted;
        if ((byte)state >>
            state >
            ((uint)(-1170611024 ^ (byte)state + -417617252) >
             (uint)(short)(1486904356 | state)
                ? 1
                : 0)) {
            goto L3;
        }
        state = (short)((454218887u & (uint)(1941467918 | state) /
                            (uint)state ^
                            1538069800u) - 1538173732u);
        goto L0;
        L13:
        ;
        state = (short)((-871713231 & state) - -8911);
        L14:
        ;
        // current is written at the index that D5A301AF supplied in L11.
        KB89A51C.L89DBB34(index, current);
        state = (short)((-584875257 << state) - state);
        if (~(state >>> (state + state << -state)) == 0) {
            goto L20;
        }
        goto L0;
        L15:
        ;
        raw = AD004B06.GD885A96();
        if ((1921651719 & state / state) - (820735853 - state) ==
            -457588684 % (ushort)(state - (state ^ 1796146570))) {
            goto L2;
        }
        state = (short)((short)(-(int)((uint)state / (uint)state) - 1216615552) + 33818);
        goto L0;
        L16:
        ;
        state =
            (short)(-13520 ^
                    ((state + 1957217206 ^
                      state) >> state - state <
                     (state > state ? 1 : 0)
                        ? 1
                        : 0));
        // raw is the byte that L15 read with GD885A96.
        KB89A51C.H80E5739(new LFA9FE92(raw));
        if ((uint)(1864324906 + ((state ^ state) >>> state)) >=
            ((uint)(-(state | state)) % (uint)state ^ 2860121665u)) {
            goto L6;
        }
        state = (short)(((int)((uint)(-1978150863 >> (state >> state)) %
                                  (uint)(1153756373 / ~state)) >> 23) + 14758);
        goto L0;
        L17:
        ;
        state =
            (short)(2349621785u / (uint)~-(int)((uint)state / (uint)(sbyte)state) ^
                    4294953776u);
        L18:
        ;
        flag = (byte)(flag - ((1001072700 >> (((uint)state > 3089739655u ? 1 : 0) &
                                                      547475110) >> 7) + -7820879));
        state = (short)(715536535 |
                                                         ((sbyte)state |
                                                          (int)((uint)(state ^ state) /
                                                                (uint)(state >> 7))));
        if ((uint)(state & -677705538 / (-1791623796 / state) * state) <
            (uint)(state % -475874276 >>> 16) / 2887424915u >>
            (short)(1379829695 / state)) {
            goto L6;
        }

        goto L0;
        L19:
        ;
        // flag is read at the start and adjusted at L18, and its value here decides between
        // another round at L1 and the exit at L20.
        byte check = flag;
        state += -14519;
        if (check != 0) {
            goto L1;
        }

        L20:
        ;
    }

    /// <summary>
    /// Reads a short index with F31E7C28 and a value with AE0693AA, stores the value with L89DBB34,
    /// then reads a new index and fetches its value with HD0F6727. It passes value.J12218AC() to
    /// H80E5739, reads number with NF36CCA6 and finally passes a D6292AA6 built from
    /// I6BBFA37(number). Dispatch at L0 takes state modulo 5, and the method returns only after L6,
    /// the last block, which has no jump back.
    /// </summary>
    void O1BD0402() {
        int number = default;
        ushort state;
        // Both are set before any dispatch, so the early jump to L3 and the store at L1 have
        // operands ready.
        short index = AD004B06.F31E7C28();
        PEAA23A2 value = KB89A51C.AE0693AA();
        state = 5423;
        if (state << (-state ^ state >> 14) ==
            -(int)((uint)(12929104 >>> state) % 2u)) {
            goto L3;
        }
        state = (ushort)((-325736411 * (state | state) %
                             (state / ~(state ^ state)) >>
                             (-1458374345 >>>
                              (-1895091791 | state - state))) - -43803);
        L0:
        ;
        // state % 5u yields 0..4; 0 falls through to the store at L1, and each other case jumps to
        // one of L2, L4, L5 and L6.
        switch (state % 5u) {
            case 0:
                break;
            case 1:
                goto L2;
            case 2:
                goto L4;
            case 3:
                goto L5;
            case 4:
                goto L6;
        }

        state =
            (ushort)((11234722 + state << (state >> (state + state >> state))) -
                     -1174410543);
        L1:
        ;
        KB89A51C.L89DBB34(index, value);
        state = (ushort)(state <
                            (uint)((state + state) * (1295665562 - state))
            ? 1
            : 0);
        goto L0;
        L2:
        ;
        index = AD004B06.F31E7C28();
        L3:
        ;
        // value is replaced by what HD0F6727 returns for the index just read.
        value = KB89A51C.HD0F6727(index);
        state <<= -1048044524 - state << state - 1954619284;
        state = (ushort)(2126479105 ^ state * 2126473516);
        goto L0;
        L4:
        ;
        // A ushort divided by 640567433 is 0, and ~0 cast to uint is 4294967295, so 10 % that is
        // 10. With state >> 28 equal to 0, 10 & 0 is 0, and ^ 1 leaves state at 1.
        state = (ushort)((int)(10u % (uint)~(state / 640567433)) & state >> 28 ^ 1);
        // With state at 1 the left side of the loop test is 0 and the right side is (1 + 1) / 1 =
        // 2, so 0 >= 2 is false and the body runs once.
        do {
            KB89A51C.H80E5739(value.J12218AC());
        } while (state >> 7 <<
                 ~(state >
                   (uint)~state
                       ? 1
                       : 0) >=
                 (int)((state + (uint)state / (uint)state) / state));
        state = (ushort)((2098209470 >>
                             (int)(1689113532u /
                                   (uint)
                                   (1168168093u > state
                                       ? 1
                                       : 0)) <
                             (int)(1832576808u % state)
            ? 1
            : 0) - -9483);
        goto L0;
        L5:
        ;
        state = (ushort)((state & 2030707226) - 8201);
        number = AD004B06.NF36CCA6();
        // state % 1152506142u is state itself, so the comparison is false and state becomes its
        // own negation cast to ushort.
        state = (ushort)(-state + (byte)(state % 1152506142u < state ? 1 : 0));
        if (1343487886 >>> state >>> 7 != 0) {
            goto L1;
        }
        state =(ushort)(16791169 + (state * ~(byte)state &
                               (int)~(0u | 3274042680u % state)));
        goto L0;
        L6:
        ;
        state = (ushort)(-1405825920 & (state & -1) ^ 64383);
        // number is the value NF36CCA6 returned at L5, and after this hand-off the method returns.
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(number)));
    }
}
