public partial class F29A8F0A
{
    /// <summary>
    /// Runs as a state machine. Each pass of the loop picks one labeled block through (uint)state %
    /// 23; case 0 leaves the switch and runs the block placed right after it. A block works on the
    /// shared locals, sets state again, and then re-dispatches with continue, falls into the next
    /// label, or jumps. Case 22 leaves the loop for L41, which hands a BF3E65B1 of left + right to
    /// KB89A51C.H80E5739. A jump to L42 ends the method without that call.
    /// </summary>
    private void D004D6B6()
    {
        short counter = default;
        uint seedBits = default;
        int left = default;
        short code = default;
        // Holds the PEAA23A2 that the next L89DBB34 store or J12218AC call works on. It is filled
        // either from KB89A51C.HD0F6727(code) or by copying built.
        F29A8F0A.PEAA23A2 current = default;
        int right = default;
        byte flag = default;
        // built and wrapped are BF3E65B1 values created inside this method; derivedFirst and
        // derivedSecond keep J12218AC results so that later blocks can read their IBBB3532 values.
        F29A8F0A.PEAA23A2 built = default, derivedFirst = default, wrapped = default, derivedSecond = default;
        int state = 817616411;
        // The start state comes only from constants, so the first case chosen is the same on every
        // call. Every later state depends on counter and on earlier states.
        state = -1072611177 * (-637018111 | state) % (state << 0 << ((sbyte)state >>> 26)) + 1803249256;
        while (true)
        {
            // The cast to uint keeps the remainder in 0..22 even when state is negative, so each
            // value maps to exactly one case.
            switch ((uint)state % 23u)
            {
                case 0:
                    break;
                case 1:
                    goto L0;
                case 2:
                    goto L4;
                case 3:
                    goto L6;
                case 4:
                    goto L7;
                case 5:
                    goto L9;
                case 6:
                    goto L11;
                case 7:
                    goto L12;
                case 8:
                    goto L14;
                case 9:
                    goto L15;
                case 10:
                    goto L16;
                case 11:
                    goto L18;
                case 12:
                    goto L20;
                case 13:
                    goto L21;
                case 14:
                    goto L26;
                case 15:
                    goto L27;
                case 16:
                    goto L29;
                case 17:
                    goto L31;
                case 18:
                    goto L33;
                case 19:
                    goto L35;
                case 20:
                    goto L38;
                case 21:
                    goto L40;
                case 22:
                    goto L41;
            }
            // This block is where case 0 lands, so state must be changed before its final
            // continue; otherwise the same remainder would select this block again.
            state = (state & -1893464299 ^ 620870425 ^ -1009) - 742288616;
            // Two fetches from KB89A51C.AE0693AA are made in order. The first result is kept in
            // source, and seedBits comes from the second call's C52F8EA1.
            F29A8F0A.PEAA23A2 source = KB89A51C.AE0693AA();
            seedBits = KB89A51C.AE0693AA().C52F8EA1();
            left = source.IBBB3532();
            counter = (short)(2342061620u / (uint)((1119206575 >> state % state) - 0));
            if ((uint)((2032593327 ^ (-356887159 == state ? 1 : 0) | -952852959) >>> (int)(1104625098u / (uint)state)) <= ((uint)((int)((uint)(counter + counter) / (uint)(counter + 505717775)) > 2049520420 ? 1 : 0) | ~(943521849u % (uint)counter) >> state)) goto L2;
            counter = (short)~((uint)counter % (uint)(state + state));
            if ((uint)(9174929 * (1068813497 / (int)(673816110u + (uint)counter % 738954394u))) > (uint)(-1625339131 % (-1265572227 >>> counter))) goto L36;
            state = -1465846016 ^ (int)((uint)(state - 394493354) % (byte)state / (uint)counter);
            continue;
        L0: ;
            state = counter * 1033688841 + -376284362;
        L1: ;
            // The shift count is left & (c + 31), where c is 0 or 1, and C# keeps only the low 5
            // bits of an int shift count. For example, with left = 37 and c = 0 the count is 5, so
            // seedBits >>> 5; with c = 1 it is 37 & 32 = 32, masked to 0, so seedBits is used
            // unshifted.
            built = new F29A8F0A.BF3E65B1((int)seedBits >>> (left & ((uint)state > (uint)(-2138476914 << state) ? 1 : 0) - -31));
            state = -counter;
        L2: ;
            code = (short)((-33 << state * (int)((uint)state % 1722398619u) ^ 1847853618) - -1847935949);
            if ((uint)counter <= (uint)((uint)(state / 2058579629 >>> (1091649536 >> (int)((uint)state % 2234814765u))) > 2148918174u ? 1 : 0)) goto L39;
        L3: ;
            counter = (short)(counter / state);
            state = ((((uint)counter < (uint)state ? 1 : 0) ^ 5) >> -(state / counter)) / -349200859 + -920877299;
            continue;
        L4: ;
            state = 7 ^ (int)(3136403703u / (uint)((counter >>> 30) * ((243575483 - state) % state)));
        L5: ;
            // From here current refers to the same object as built, so the store at L6 and the
            // J12218AC call at L34 act on the value just constructed.
            current = built;
            // The comparison turns counter into 0 or 1, which then decides whether the jump to L34
            // is taken.
            counter = (short)(699057547 == (294890292 >>> state) % ~(counter * (state % counter)) ? 1 : 0);
            if (counter == state) goto L34;
            continue;
        L6: ;
            // Stores current under code through KB89A51C. Both must already be set by earlier
            // blocks, such as L11 for code and L5 or L13 for current.
            KB89A51C.L89DBB34(code, current);
            if ((uint)(state >> (state / -827767794 & -~state)) < (uint)(1513365792 + counter)) goto L8;
            state = (counter + (-1884722514 ^ counter & 471259682)) % 1588483485;
            state = (int)((uint)((int)(3393096833u / (uint)(-746565997 ^ state)) > state ? 1 : 0) / (uint)~(counter >> 10)) + 362280341;
            continue;
        L7: ;
            state = 1 + (681676 >>> (280306994 | counter));
            goto L13;
        L8: ;
            counter = (short)(counter & (1707590482 + state | -1389340097));
            if (4113554233u * ((uint)(counter % (int)~((uint)state % (uint)state)) % (uint)~counter) != 0u) goto L42;
            state = -1903277928 >>> 479327112 / ~counter ^ -602103385 / ~counter ^ 553609978;
            continue;
        L9: ;
            state = (state >>> 26 >> 6 >>> (state << counter)) - -3;
            // flag is a byte count taken from AD004B06. The L10 to L15 cycle uses it to decide how
            // often to repeat.
            flag = AD004B06.PB8154AE();
        L10: ;
            counter = (short)((uint)(1620925995 + (counter ^ state)) / (uint)(((counter & state) >> 5) + state));
            state = ((int)(3240006068u / (uint)(-1826215545 >>> counter)) / counter << state) - -398177793;
            continue;
        L11: ;
            state = (int)((uint)state % (uint)state) ^ (state ^ 405221169) >> 14 ^ 15983;
            // code is read here and used later by HD0F6727 at L13 and by the store at L6.
            code = AD004B06.H3AEFF83();
            counter = (short)(2070398157 + counter);
            if ((uint)state % (uint)(-1623541039 >>> (sbyte)state) == 0u) goto L17;
            state = -83279724 * state - -1199599477;
            continue;
        L12: ;
            state = ((-695655620 >>> counter) * 925306788 * ((int)((uint)counter / 4144046756u) << counter) >>> counter) - -3;
        L13: ;
            // Loads the PEAA23A2 that KB89A51C returns for code into current.
            current = KB89A51C.HD0F6727(code);
            if ((state & -1341591140) != 0) goto L24;
            state = state * -1259703945 - 629978038;
            continue;
        L14: ;
            state = (counter ^ -38885625 / state % 739222303) + -14724;
            // Hands the J12218AC result of current straight to H80E5739 without keeping it.
            KB89A51C.H80E5739(current.J12218AC());
            if (state * (counter / (counter << state)) / ((-920730308 - counter) / counter) != 0) goto L8;
            state = -675282945 - counter - 1622410588;
            continue;
        L15: ;
            state = 3 ^ state & counter >> (-955478494 ^ counter + state);
            // The constants cancel to 14728, so flag changes by counter - 14728 modulo 256. For
            // example, with counter at 14727 flag drops by exactly 1.
            flag = (byte)(flag - (2081008420 - counter - 2080993692));
            byte flagCopy = flag;
            counter -= 14727;
            // The copy is tested after counter has been lowered, and a nonzero flag sends control
            // back to L10 for another round.
            if (flagCopy != 0) goto L10;
            state = (344334473 ^ (int)((uint)state % ~((uint)counter / (uint)~counter))) + counter * -1608025179 % ~counter;
            if ((uint)(counter % 882925703) / (uint)~((int)((uint)state / (uint)~(counter > 1746768040 ? 1 : 0)) >> counter) != 0u) goto L19;
            state = state / (337024679 ^ -1791318222 / (int)(286913440u % (uint)state)) - -285894335;
            continue;
        L16: ;
            state = 344334470 + (int)((uint)(~(-1994949884 / ~counter) + 1443005593) / 924024593u);
            // other takes the first fetched value and left takes the second. Both IBBB3532 results
            // are complemented, so later blocks combine ~b and ~a.
            F29A8F0A.PEAA23A2 other = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~other.IBBB3532();
        L17: ;
            if ((state - state % (int)~(4086451586u / (uint)~counter)) / 1310550144 == ((int)((uint)(-518080719 >> (counter | state)) % 3588334587u) ^ (int)((uint)state / (uint)(state == state ? 1 : 0)) / ~(counter > 546100664 ? 1 : 0))) goto L23;
            state = counter >>> counter;
            if (counter * (1981477274 & state + -1467361615) << (956538525 >>> (counter >>> counter)) + (-1802945515 - state) < -125304169 + (1619461928 & state)) goto L5;
            state = counter * -77;
            if (counter >>> (byte)(counter ^ state) >>> 4 > (short)(14659410 % ~state) << (int)((uint)(28070432 ^ counter) % 890111656u)) goto L1;
            state = counter - (1600986624 << (ushort)counter) - 704966316 ^ -1726904970;
            continue;
        L18: ;
            state = ((state | -679091052) >>> 23 >> (counter * counter << ~counter)) + -511;
            // Combines the two integers bitwise. For example, left = 12 and right = 10 give 12 |
            // 10 = 14 as the constructor argument.
            built = new F29A8F0A.BF3E65B1(left | right);
        L19: ;
            if ((-516630353 % ~counter >>> 11 & ~state) >> state % 1458 == (int)(3265930371u % (uint)(-124340073 / ~state))) goto L3;
            counter = (short)((state % ~state >>> (941633980 >>> counter)) - (state > -349940210 ? 1 : 0) ^ -106424690);
            if (counter >= -counter) goto L32;
            state = 993371300 ^ state;
            continue;
        L20: ;
            state = state * (2374490881u > (uint)(-273939575 & state) ? 1 : 0) + -993371300;
            // built is read through a local copy. left comes from a fresh fetch and right from
            // built itself, which must be set by L1 or L18 before this block runs.
            F29A8F0A.PEAA23A2 builtCopy = built;
            left = KB89A51C.AE0693AA().IBBB3532();
            right = builtCopy.IBBB3532();
            state = 2030366215 ^ (int)((uint)(-1390609116 >>> counter) % ~((uint)((ushort)state / -292693990) / 1412796047u));
            continue;
        L21: ;
            state = (short)(counter >> counter) / -(counter << state + -1909840732);
        L22: ;
            // Passes the sum of the two integers as a new BF3E65B1; left and right must already
            // hold values from blocks such as L16, L20 or L26.
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
            // The comparison leaves state at 0 or 1 before the next test.
            state = (uint)(counter << (state >>> counter) * -1098460921) > (uint)(1730186660 % (-1316932176 >>> state % -1833770878)) ? 1 : 0;
            if ((2 | state) % -1768930522 == 0) goto L42;
        L23: ;
            code = (short)(((-1624232684 | state) >>> (673115424 & state) + 1696381349) - (-158469879 + (-994269637 << state) | state) ^ -2064466922);
        L24: ;
            current = KB89A51C.HD0F6727(code);
            state = -state;
            // Keeps the J12218AC result of the freshly loaded current so that L26 can read it
            // later.
            derivedFirst = current.J12218AC();
        L25: ;
            if ((uint)((state >> state) - (state - counter >> counter)) < (uint)(-(-1677107477 % (-1934894287 >> counter) * -2070979711))) goto L13;
            if ((counter / -1791481299 * -1766514161 | 884186259 & -(int)(3643661625u % (uint)counter)) == state << (int)((uint)state / (uint)(-728478170 + counter))) goto L30;
            // Dividing by uint.MaxValue gives 1 only when state ^ -1132040824 is all ones, that is
            // when state is 1132040823; in every other case counter becomes 0.
            counter = (short)((uint)(state ^ -1132040824) / uint.MaxValue);
            if (counter + 1377935885 < counter + -737745274) goto L39;
            state = -2040350915 + (byte)(state >> 20) * (-720352893 | state % (int)~((uint)counter / 2754076351u));
            continue;
        L26: ;
            state = ((short)(1585975462 % ~(counter / state)) >> (int)((uint)(state % -1609123296) % (uint)~(counter == -7 ? 1 : 0))) + -1;
            // right comes from a new fetch and left from derivedFirst. Both are complemented
            // before L28 or L22 combine them.
            F29A8F0A.PEAA23A2 derivedCopy = derivedFirst;
            right = ~KB89A51C.AE0693AA().IBBB3532();
            left = ~derivedCopy.IBBB3532();
            counter = (short)(93109940u % (uint)((-1199484527 << counter) / ((uint)state > 2016522668u ? 1 : 0) >> 10));
            if (-(((sbyte)state + 1231076949) * -485008756) < counter >>> counter * 402943140) goto L22;
            state = 230666591 ^ counter >>> 19 >>> ((int)((uint)state / (uint)counter) >> (state ^ -988930281) << (state ^ counter));
            continue;
        L27: ;
            state = (int)(2645029514u % (uint)((773350581 ^ state) + (state | -2103798873) >>> counter)) + -205;
        L28: ;
            // After L26 both operands are complements, so right & left equals ~(a | b). For
            // example, a = 12 and b = 10 give ~12 & ~10 = -13 & -11 = -15, which is ~14.
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
            state = (int)((uint)(-1534352728 == state ? 1 : 0) % (uint)(counter % -1123578050)) >>> (state >>> 10 ^ -1025232074);
            if (((int)(129815988u % (uint)~counter) & state >> state >>> 9) != 0) goto L37;
            state = -797263735 ^ 180 * counter;
            continue;
        L29: ;
            state = -852569803 >> state >>> counter >>> counter;
        L30: ;
            // Refreshes code from AD004B06, so the next HD0F6727 call reads a different slot.
            code = AD004B06.H3AEFF83();
            state = (-1641288046 >> state & state) * ((state ^ counter) * counter);
            state = (~counter * -1036302044 << state >> ((uint)(959513613 >> -542898768 * counter) < 3686219679u ? 1 : 0)) + 2125960675;
            continue;
        L31: ;
            // The byte cast keeps the first term in 0..255, so state starts in -60..195 before it
            // is xored with counter.
            state = (byte)(3902875452u % (uint)counter) + -60;
            current = KB89A51C.HD0F6727(code);
            state ^= counter;
            if (((counter << 30) * (state > 713057412 ? 1 : 0) > (state >>> 26) * 103073030 ? 1 : 0) - -state == 0) goto L23;
        L32: ;
            counter = (short)(-28465 - state);
            if ((990153629u & 2317334035u % (uint)state) == 0u) goto L25;
            state = (state + -1063333996 + -1247517172 ^ 86633633) << 11 ^ -313347179;
            continue;
        L33: ;
            state = (int)((uint)((-2146106877 | counter) & -544960450) % (uint)(counter * 2123098389 ^ counter / 495116222 & -1033188171)) - 201692298;
        L34: ;
            // Keeps a second J12218AC result of current for the L40 block.
            derivedSecond = current.J12218AC();
            if ((uint)((1881133599 | state * counter) - -808733460) % (uint)(sbyte)(1410983966 % counter) > (uint)(-1128593234 | counter)) goto L28;
            state = (counter | counter - state) + state - (-826653378 | -408659542 % state & counter) - 139393598;
            continue;
        L35: ;
            state = ((counter >>> 2 >>> counter) + ~counter) % state - 28471;
        L36: ;
            // left is taken from AD004B06 here and later wrapped in a BF3E65B1 at L38.
            left = AD004B06.NA1F7235();
            // Anding with 0 makes counter 0 whatever state holds.
            counter = (short)(548924075 + (state & 1328460071) & 0);
        L37: ;
            state = counter >>> counter - state;
            counter = (short)(816848275 / ~(state & -1668386372) % -234111984);
            if (state != 0) goto L39;
            state = (sbyte)((int)((uint)state % 2660711314u) >> (counter << 0)) ^ 1973217055;
            continue;
        L38: ;
            state = -9453573 + ((-1363784064 >>> counter | state & -2102247423) << 0);
            // wrapped is built from left alone, and L40 reads its IBBB3532 back as right.
            wrapped = new F29A8F0A.BF3E65B1(left);
            state |= -602917057;
            if ((-1 / (-785793875 >>> counter) ^ 638394889 >> counter) == counter * 523104265) goto L30;
        L39: ;
            counter = (short)(188696488u / (uint)(sbyte)(short)(counter | 842232213));
            state = (int)((uint)((0 ^ state - -55921089) + -22635) / (uint)~(counter * 596659730));
            state = -248699589 ^ state % 566062366;
            continue;
        L40: ;
            state = -counter ^ counter + (sbyte)counter;
            F29A8F0A.PEAA23A2 wrappedCopy = wrapped;
            // Pairs derivedSecond (from L34) with wrapped (from L38). Both must be set on the path
            // that reaches this block.
            left = derivedSecond.IBBB3532();
            right = wrappedCopy.IBBB3532();
            if ((int)((uint)((uint)(-(counter >> state)) < (byte)(-1383471595 ^ counter) ? 1 : 0) / 3928475934u) != (counter ^ state)) goto L24;
            state = counter % ~state - 1574596941;
        }
    L41: ;
        // The state value computed here is not read again before the method ends; only left and
        // right matter for the final call.
        state = counter << (state - state & (int)((uint)(counter & counter) % (uint)~counter));
        // This is the only place where leaving the loop through case 22 produces a result: a
        // BF3E65B1 of left + right passed to KB89A51C.H80E5739.
        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
    L42: ;
    }

    private void NF391097()
    {
        // first and second are the working pair that G22973B1 constructors consume, and first is
        // later reassigned to composite or combined.
        F29A8F0A.PEAA23A2 first = default, second = default;
        int token = default;
        F29A8F0A.PEAA23A2 composite = default, derived = default, combined = default;
        // state starts at 0, so the first pass always takes case 0 and runs the block after the
        // switch.
        sbyte state = 0;
        while (true)
        {
            switch ((uint)state % 11u)
            {
                case 0:
                    break;
                case 1:
                    goto L0;
                case 2:
                    goto L3;
                case 3:
                    goto L5;
                case 4:
                    goto L8;
                case 5:
                    goto L10;
                case 6:
                    goto L13;
                case 7:
                    goto L14;
                case 8:
                    goto L15;
                case 9:
                    goto L16;
                case 10:
                    goto L17;
            }
            // The right-hand side ors state with an arithmetic right shift of a negative constant,
            // which stays negative, so the condition is never zero and the body runs exactly once.
            // first takes the earlier fetch and second the later one.
            do
            {
                first = KB89A51C.AE0693AA();
                second = KB89A51C.AE0693AA();
            } while ((state | -1744686694 >> state + -645162351) == 0);
            // On the first pass state is 0, so the left side is 0 while the right side is
            // 640622263; the jump is not taken.
            if ((int)((uint)(589815725 << state | state + state) % (uint)~(-825992767 % ~state)) * state == state - -640622263) goto L18;
            state >>= state;
            // With state at 0 this gives (1662970887 ^ 0) - 1662970842 = 45, and 45 % 11 = 1
            // selects L0 on the next dispatch.
            state = (sbyte)((1662970887 ^ state) - 1662970842);
            continue;
        L0: ;
            // Traced from state 45: 45 >> 45 shifts by 13 and gives 0; 45 ^ 514887213 = 514887168;
            // that divided by 45 is 11441937, and subtracting 11441937 leaves state at 0.
            state = (sbyte)((uint)(state ^ 514887213 >> (state >> state)) / (ushort)state - 11441937u);
            // Builds composite from the O49ED917 result of first together with second, which the
            // L4 block then feeds further values into.
            composite = new F29A8F0A.G22973B1(first.O49ED917(), second);
        L1: ;
        L2: ;
            // Continuing the trace, 29242 - 0 is truncated to sbyte 58 before the test below.
            state = (sbyte)(29242 - state);
            if ((int)((uint)(state == state >> state ? 1 : 0) / (uint)(1251702662 & -1850449397 << state)) % (-(-536176336 | state) ^ -1155031676) > (~state ^ -625301615) << ((uint)state < (byte)(state ^ -1707086952) ? 1 : 0)) goto L9;
            state = (sbyte)((state * (state >>> (state >> state)) << (-2129877078 & state)) + -3444701);
            continue;
        L3: ;
            state = (sbyte)((byte)(~state >> (state >>> (state & 756299066))) - 197);
        L4: ;
            // Calls HCA004A9 on composite with a newly fetched value; composite must already come
            // from L0 or L8.
            F29A8F0A.PEAA23A2 target = composite;
            first = KB89A51C.AE0693AA();
            target.HCA004A9(first);
            state = (sbyte)(~state << (state >> state & (state >>> state ^ -736308605 >> state)));
            state = (sbyte)(-(int)((uint)(state * state) % 998358663u) - -3539);
            continue;
        L5: ;
            state = (sbyte)((-442004297 + state) / (58984710 << state) - 58);
        L6: ;
            // The fetched value is discarded. The test after L7 can loop back here and discard
            // further values.
            KB89A51C.AE0693AA();
        L7: ;
            if ((state ^ 212385792) == (565657111 >>> state << (-1205637210 * state << (state >>> 3))) - (state << 21 << 1 >> (state ^ state) * -787953107)) goto L6;
            // Oring with a negative constant is never zero, so this block always runs and replaces
            // first with the value HD0F6727 returns for the computed code.
            if ((state | -30678) != 0)
            {
                short code = (short)((short)((-2095 << (1805386927 | state)) * (state >>> state)) ^ 34);
                first = KB89A51C.HD0F6727(code);
            }
            state = (sbyte)(state * state >>> 8);
            // derived keeps the J12218AC result of first, and the token read next is later used by
            // L8 to build a D6292AA6.
            derived = first.J12218AC();
            token = AD004B06.I0B3001D();
            if ((uint)((uint)state > 2602606265u ? 1 : 0) / (uint)(555606018 ^ state) > (uint)state) goto L1;
            state = (sbyte)(state & -1218133565);
            if (!((uint)(1865939982 + (-918629323 & state)) > (uint)state)) goto L6;
            state = (sbyte)((state << state << 23 & state ^ state) - -47);
            continue;
        L8: ;
            state = (sbyte)((-1146694861 | state | -114339012 | -334458996) - -4202562);
            // Wraps the I6BBFA37 result for token in a D6292AA6. token must be set at L6 or L7
            // first, or it is still the default 0.
            composite = new F29A8F0A.D6292AA6(I6BBFA37(token));
            state >>>= (int)((uint)(state - state) % 1295342482u % 1519129898u);
            if ((1 ^ (state * 76095498 >>> 24 ^ (int)(3541003806u / (uint)state))) == 0) goto L19;
        L9: ;
            // Any sbyte divided by 1972995362 is 0, so the test below sees 0 and does not jump.
            state = (sbyte)(state / 1972995362);
            if ((state << 20 & -3 & ~(state & state)) != 0) goto L19;
            // The two constants xor to 5, so state becomes 0 ^ 5 = 5 and the next dispatch always
            // selects L10.
            state = (sbyte)(269064334 ^ (state ^ 269064331));
            continue;
        L10: ;
            state = (sbyte)((state >>> ((uint)state > 2149256355u ? 1 : 0)) - state);
            // first now refers to composite, so the next O49ED917 or AC13D431 call acts on the
            // built object.
            first = composite;
        L11: ;
            state = (sbyte)(-(-1240941891 ^ state));
            if (330064256 << (state & state & (70768188 > -state ? 1 : 0)) == 0) goto L4;
        L12: ;
            state = (sbyte)((uint)(state / -116 >> state) / (uint)(state | -1));
            state = (sbyte)(1135564985u % (uint)~state >> (state >> 29) * -92296117);
            state = (sbyte)(4111890103u % (354887u % (uint)~state) - 43u);
            continue;
        L13: ;
            state += -77;
            // second takes the J12218AC result kept at L6, and L14 combines it with first.
            second = derived;
            state = (sbyte)(state | -2633);
            state = (sbyte)(93651968u % (uint)(state >>> 17) % (uint)state);
            // The double complement cancels, so this jumps only when state is 0.
            if (~~state == 0) goto L7;
            state = (sbyte)((-435057165 ^ state) - -435057209);
            continue;
        L14: ;
            state = (sbyte)(42u ^ (uint)state / (uint)(-424519645 / state % state));
            // combined mirrors L0, pairing first's O49ED917 result with second; L15 then makes it
            // the new first.
            combined = new F29A8F0A.G22973B1(first.O49ED917(), second);
            if (((state | ((uint)state < 1535176350u ? 1 : 0) - -914110822 * state) & (-1752991052 | state)) > ((state >>> 30) % -1086979164 | 1972166668)) goto L12;
            state = (sbyte)((-1257547758 * state >> state) * (int)(95961618u / (uint)~(state ^ state) / (uint)state));
            state = (sbyte)((-424211198 >> state * -416328392) / ~(1520535455 == ~(-744852556 * state) ? 1 : 0) + -424211168);
            continue;
        L15: ;
            state = (sbyte)(900u ^ (uint)(state * state) % (uint)~((state & -727375586) > state ? 1 : 0));
            first = combined;
            if (-675951943 + state == -(state + 261643567)) goto L2;
            state = (sbyte)(-66 + (-75496782 & 131 >>> state));
            continue;
        L16: ;
            state = (sbyte)(-1540091754 - (state >> 17 << 27 >> -267587575 / state) ^ -1540091754);
            // Hands the AC13D431 result of whatever first holds at this point to H80E5739.
            KB89A51C.H80E5739(first.AC13D431());
            state = (sbyte)(-2046103028 * (-1917835363 ^ state) | -1817586163);
            if ((uint)((int)((uint)state % ((uint)state % 2175954361u)) % -1) > (uint)~state) goto L11;
            state = (sbyte)(((state >>> state) * -149326042 >> 13) - -32);
        }
    L17: ;
        // The state value computed here is not read again; control falls straight into L18.
        state = (sbyte)((1151259436 >> (1437574952 & state)) + -1764976012 * state - 506601807);
    L18: ;
        // A fresh token is read here rather than reusing the earlier one, and its D6292AA6 wrapper
        // is passed to H80E5739.
        token = AD004B06.I0B3001D();
        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(token)));
    L19: ;
    }

    /// <summary>
    /// Fetches two PEAA23A2 values and hands the sum of their IBBB3532 results to H80E5739. It then
    /// enters nested loops whose innermost part is a state machine dispatching through state % 17;
    /// case 0 runs the block after the switch. Jumps to L0 repeat the sum step with the current
    /// left and right, and jumps to L1 restart with step at -40. Case 16 reaches L29 and ends the
    /// method. If the test at L4 fails, the two break statements leave both outer loops.
    /// </summary>
    private void H5A07F25()
    {
        byte mask = default, tag = default;
        short marker = default;
        int state = default;
        F29A8F0A.PEAA23A2 current = default;
        byte flag = default;
        F29A8F0A.PEAA23A2 derived = default, combined = default;
        // right comes from the first fetch and left from the second.
        F29A8F0A.PEAA23A2 source = KB89A51C.AE0693AA();
        int left = KB89A51C.AE0693AA().IBBB3532();
        int right = source.IBBB3532();
    L0: ;
        while (true)
        {
            // Every pass through L0 sends a new BF3E65B1 of left + right. After a jump back, left
            // and right hold the values the inner blocks last set.
            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
        L1: ;
            while (true)
            {
                // Traced from -40: the divisor wraps to 538150436 and 4294967256 / 538150436 = 7,
                // so the jump to L4 is not taken and L2 runs.
                sbyte step = -40;
                if ((uint)step / (uint)(-2093858915 - (1662957865 - (step + step))) == 0u) goto L4;
            L2: ;
                // With step at -40, 1369967143 % -40 is 23, the comparison gives 0, and state
                // becomes -40 + 1374299080 = 1374299040.
                state = step + (step > 1369967143 % step ? 1 : 0) - -1374299080;
                tag = (byte)(2403336193u ^ (1333830789u ^ (byte)(step >> 22)) << (-1122420480 & step) - -591981397);
            L3: ;
                // Passes tag to KB89A51C wrapped in an LFA9FE92; tag is set only at L2, so a jump
                // straight to L3 reuses the earlier value.
                KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(tag));
            L4: ;
                // With step at -40, 2013860138 % -40 is 18 and the negation gives 58, so the inner
                // loops are entered.
                if (-(step - 2013860138 % step) != 0)
                {
                L5: ;
                    while (true)
                    {
                        // code is derived from state on each pass of this loop; the first step
                        // change turns -40 into -1066, which wraps to sbyte -42.
                        short code = (short)((state & -1279527675) + -296296705);
                        step = (sbyte)(step - 1026);
                        if ((uint)(step + 0) <= (uint)(-953522140 | state)) goto L0;
                        while (true)
                        {
                            switch ((uint)state % 17u)
                            {
                                case 0:
                                    break;
                                case 1:
                                    goto L8;
                                case 2:
                                    goto L9;
                                case 3:
                                    goto L11;
                                case 4:
                                    goto L13;
                                case 5:
                                    goto L14;
                                case 6:
                                    goto L15;
                                case 7:
                                    goto L16;
                                case 8:
                                    goto L17;
                                case 9:
                                    goto L19;
                                case 10:
                                    goto L21;
                                case 11:
                                    goto L22;
                                case 12:
                                    goto L24;
                                case 13:
                                    goto L25;
                                case 14:
                                    goto L26;
                                case 15:
                                    goto L27;
                                case 16:
                                    goto L29;
                            }
                        L6: ;
                            // Loads the PEAA23A2 stored under code, and L7 keeps its J12218AC
                            // result in derived.
                            current = KB89A51C.HD0F6727(code);
                        L7: ;
                            state = (state & step) * (int)((uint)(step >> state) % 3061937026u | (uint)state / (uint)state);
                            derived = current.J12218AC();
                            do
                            {
                                // state ^ state is 0, so the loop condition reduces to 10059 <=
                                // ~state, which holds only while state is -10060 or less.
                                step = (sbyte)(-(step - step == state ? 1 : 0) - (short)(-922065756 | state));
                            } while (((state ^ state) % 1009042075 ^ 1318548028) >> 17 <= ~(state | state));
                            state = (int)(2166818050u % (uint)(909953540 << state)) << (int)((uint)(step / -399736448) % (uint)~(-1105528060 == state ? 1 : 0)) / step;
                            state = (int)((uint)(step + 2048732857) % (uint)~(state >>> 30)) + -294470937;
                            continue;
                        L8: ;
                            state = -1408334441 - (-2086842196 & (step & state) | 130) + 1755245553;
                            F29A8F0A.PEAA23A2 derivedCopy = derived;
                            // Both operands are complements, so left & right equals ~(a | b). For
                            // example, a = 5 and b = 3 give -6 & -4 = -8, which is ~7.
                            left = ~KB89A51C.AE0693AA().IBBB3532();
                            right = ~derivedCopy.IBBB3532();
                            KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
                            if (step - -10307978 != 0) goto L10;
                            state = 1806017178 & (int)((uint)step / 188432259u);
                            state = (310738470 << 232215746 % step ^ (int)(0u / ((uint)step % (uint)(-step)))) - -1166982283;
                            continue;
                        L9: ;
                            state = (3533692587u > (uint)step ? 1 : 0) & step ^ 346910970;
                            goto L12;
                        L10: ;
                            state = (int)((uint)step / 823017514u) * 875287441 + -1187042794 % (int)(958790168u % (uint)step) - step;
                            state = step >>> state ^ -938698841;
                            continue;
                        L11: ;
                            state = step + -194;
                            // flag sets how many times the L16 block sends control back to L12.
                            flag = AD004B06.P125C2B0();
                        L12: ;
                            step &= 0;
                            code = AD004B06.F31E7C28();
                            state = -2143895932 % ~step >>> 15;
                            state = 1512205731 + (~step | -17);
                            continue;
                        L13: ;
                            state = (145060010 | state & state) - 1520926122;
                            // Reloads current from code, which L12 or L22 just fetched from
                            // AD004B06.
                            current = KB89A51C.HD0F6727(code);
                            mask = (byte)(~step - 1961006671);
                            state = (-32724971 >> mask) % 1980132022 & state ^ 1326292014;
                            continue;
                        L14: ;
                            state = step * 14;
                            KB89A51C.H80E5739(current.J12218AC());
                            mask = (byte)(state | -1340379263);
                            if (-81186882 - (-1708632019 << (state | mask) >> 14) > step - -2046061770) goto L7;
                            state = -763289319 + (int)((uint)step / (uint)(311749894 - (step & step) - -(int)(1678315965u % (uint)~step)));
                            continue;
                        L15: ;
                            state = -2 + (1308078560 | step) / (1119129223 >> mask & -334680389);
                            // Adjusts the byte counter; mask / mask contributes 1 whenever mask is
                            // nonzero.
                            flag = (byte)(flag - (-(int)((3912005167u << state) * ((uint)state / 2946774666u) + (uint)(mask / mask)) + 2));
                            if (step * state >>> 21 != 0) goto L12;
                            state = (step | 815813527) ^ 615198368;
                            continue;
                        L16: ;
                            state = 1535187717 - ~(-510688322 << (state ^ -1290625097)) + -1024499396;
                            byte flagCopy = flag;
                            state ^= -102;
                            step -= -92;
                            // A nonzero flag jumps back to L12, which fetches another code before
                            // the count is checked again.
                            if (flagCopy != 0) goto L12;
                            F29A8F0A.PEAA23A2 other = KB89A51C.AE0693AA();
                            left = ~KB89A51C.AE0693AA().IBBB3532();
                            right = ~other.IBBB3532();
                            if (state + -1950741964 == 0) goto L3;
                            state = 2000596541 + ((-2048376832 & step) + (672952210 % mask >> 26));
                            continue;
                        L17: ;
                            // state becomes 27 - mask; for example, mask = 5 gives 22.
                            state = 0 - mask - -27;
                            // derived is replaced by a BF3E65B1 of left | right, using the
                            // complemented values from L8 or L16.
                            derived = new F29A8F0A.BF3E65B1(left | right);
                        L18: ;
                            if (step <= (mask | -1442762213 | 371071515) % (179765648 >> step + step > (int)((uint)state / (uint)(-1473793863 >> state)) ? 1 : 0)) goto L23;
                            marker = (short)state;
                            // The jump to L10 is taken only when marker is -1.
                            if (-1 - marker == 0) goto L10;
                            state = -1291130715 + (mask & 1386588439);
                            continue;
                        L19: ;
                            state = ((marker & 411632407) % 187188014 ^ (int)((uint)marker % 4179811628u)) & (540455825 ^ (int)((uint)marker % (uint)state)) * state ^ -10503742;
                        L20: ;
                            // Reads derived through a copy, so the complement pair below combines
                            // a fresh fetch with the current derived.
                            F29A8F0A.PEAA23A2 derivedRef = derived;
                            left = ~KB89A51C.AE0693AA().IBBB3532();
                            right = ~derivedRef.IBBB3532();
                            do
                            {
                                if (-720724859 * (mask % step) >>> step == 0) goto L5;
                                step = (sbyte)(((uint)(step | 221428783) > mask ? 1 : 0) > mask ? 1 : 0);
                            } while (370567822 >> (-41080517 << step) == 0);
                            marker = (short)(marker / 235531556 << marker);
                            if ((uint)((1604990724 * state + state & 697302718 >> step) + ((step << 18 >>> state) - (-946582763 | -616675907 ^ marker))) <= (uint)((1134621617 | (mask | 1141971495)) & mask % ~marker)) goto L28;
                            state = (3164491031u > (uint)(1638547345 * (state == step ? 1 : 0)) ? 1 : 0) - -573569197;
                            continue;
                        L21: ;
                            state = -102 ^ (-marker | 206342 % ~step);
                            // combined is kept so that L24 can make it current before the store at
                            // L25.
                            combined = new F29A8F0A.BF3E65B1(left & right);
                            state = 730015166 >> marker;
                            // The unsigned comparison is true only when marker + 1 wraps to 0,
                            // which means marker is -1.
                            if ((uint)marker > (uint)(marker + 1)) goto L1;
                            state = (-309903480 >> (sbyte)(state >>> mask)) - -1452462145;
                            continue;
                        L22: ;
                            state = (marker ^ -894728397) - -1624743563;
                            code = AD004B06.F31E7C28();
                            if (marker / (state > (int)((uint)state / (uint)state) ? 1 : 0) > state >> ((mask ^ -1356470752 / ~marker) < -1758502088 >>> (380358825 >>> marker) ? 1 : 0)) goto L18;
                        L23: ;
                            marker = (short)(-(int)((uint)((mask >> 25) - -1457039225) / (uint)(-720662905 - (state + step))));
                            if (step * 2069782687 <= (step | state + (state & state)) * ~(short)(665507373u / (uint)state)) goto L2;
                            state = -1264576226 + state << 24 ^ ((marker << state) / -1179724498 ^ -(step << marker));
                            state = 1947122450 * ((1655094288 << marker | state / -408530144) >>> 25) + 1826833216;
                            continue;
                        L24: ;
                            // (uint)step / 630982458 is at most 6, so shifting by 17 and dividing
                            // by 41 give 0 and state is always -603979776 here.
                            state = -603979776 + (int)(((uint)step / 630982458u >> 17) / 41u);
                            current = combined;
                            mask = (byte)marker;
                            if ((uint)(state / (mask - 1050692244 % ~marker ^ (mask ^ -1835921739 >> marker))) >= (uint)(60 >>> (1382620142 >>> mask) / 1041198741)) goto L7;
                            state = ((0u > (uint)(1493521820 % ~marker) ? 1 : 0) >>> -408239702 - (mask - -2097048832)) + -1648895472;
                            continue;
                        L25: ;
                            state = (int)(17870908u % (uint)state) ^ -586108868;
                            KB89A51C.L89DBB34(code, current);
                            marker = (short)(marker % 1384992436 & -25320 % ~(step * state * (step | state)));
                            if (((~mask | 1673441924) >> (-1743029317 | step)) + (mask & -788304484) == 0) goto L0;
                            mask = (byte)(marker - -451736023);
                            code = (short)((306567 >>> (mask & state)) - 241032);
                            marker = (short)((uint)(-936365765 >> (short)(-step)) / (uint)~((uint)(marker / -492484336 / (1403374360 - marker)) < (uint)(mask >>> 16) ? 1 : 0));
                            if (marker % ~(step / -1306059740) << (marker ^ 1780771766) != 0) goto L6;
                            state = 564849650 + (~state / -152145930 >>> 27);
                            continue;
                        L26: ;
                            state = (-(state & -2052744306) & -(279394617 >>> mask)) - 576681984;
                            current = KB89A51C.HD0F6727(code);
                            if (-(1564006461 % (int)(3493254576u % (uint)~marker)) / -1291486165 != 0) goto L20;
                            state = ((state ^ state) * ((state >> step) - 1074892052) >>> state) - 1414742978;
                            continue;
                        L27: ;
                            state = -603979776 ^ -410792533 % (int)~(112821675u / (uint)~(state == 1027344258 ? 1 : 0)) >> step / mask;
                        L28: ;
                            // Hands the J12218AC result of current to H80E5739, and jumps back to
                            // L18 only when step equals -mask.
                            KB89A51C.H80E5739(current.J12218AC());
                            if (step - -mask == 0) goto L18;
                        }
                    }
                }
                break;
            }
            break;
        }
    L29: ;
    }
}
