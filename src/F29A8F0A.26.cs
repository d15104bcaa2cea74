public partial class F29A8F0A {
    /// <summary>
    /// Runs as a state machine. Whenever step is 0, case 0 picks the next state from targets using
    /// key. Each other case updates key and sets step to 0, or jumps straight to another case.
    /// Entries come from KB89A51C.AE0693AA and results go to KB89A51C.H80E5739. L89DBB34 and
    /// HD0F6727 work with a short handle. Case 48 is the only place the method returns.
    /// </summary>
    private void EC829E8B() {
        byte flag = default;
        short handle = default;
        F29A8F0A.PEAA23A2 current = default;
        short count = default;
        byte code = default;
        uint mask = default, stamp = default;
        short value = default;
        byte marker = default;
        F29A8F0A.PEAA23A2 primary = default, secondary = default, derived = default;
        // first is fetched before left, so left comes from the second AE0693AA call and right from
        // the first.
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        int key;
        // Both operands are kept bitwise complemented. A later left | right is therefore ~(a & b),
        // and left & right is ~(a | b).
        int left = ~KB89A51C.AE0693AA().IBBB3532();
        int right = ~first.IBBB3532();
        // Holds 28 state numbers, and case 0 indexes it with (uint)key % 28, so any key maps to an
        // entry. State 49 sits at index 0.
        int[] targets = { 49, 3, 5, 6, 7, 8, 12, 14, 15, 19, 20, 24, 26, 27, 28, 29, 30, 32, 35, 37, 38, 40, 41, 42, 44, 45, 47, 48 };
        int step;
        key = 64;
        if (-724934286 - key == 0) {
            step = 39;
        } else {
            // Worked from entry: key is 64, and -724934286 - 64 is nonzero, so this branch runs.
            // -64 & 43 is 0 because 43 = 0b101011 shares no bit with -64, which leaves key =
            // -819253740. Its unsigned value 3475713556 is divisible by 28, so the first dispatch
            // picks targets[0] = 49.
            key = -key >>> ((uint)key < (uint)key ? 1 : 0) & (int)(43u % (uint)key) ^ -819253740;
            step = 0;
        }
        while (true) {
            switch (step) {
            case 0:
                // The unsigned cast keeps the index in 0..27 for negative keys. For example, key
                // 1762841613 leaves remainder 1 and selects state 3.
                step = targets[(uint)key % 28u];
                break;
            case 49:
                // ~(-819253740) is 819253739, and adding -819253675 gives 64 again, the value
                // cases 1 to 3 start from.
                key = ~key + -819253675;
                // primary holds the NAND of the two entries taken before the loop.
                primary = new F29A8F0A.BF3E65B1(left | right);
                step = 1;
                break;
            case 1:
                // With key 64, value is 64. The test's left side is 0 and its right side is
                // 3708621740 % 64 = 44, so control falls through.
                value = (short)key;
                if ((value == -12280 ? 1 : 0) >> (-1005327349 ^ value) > (int)(3708621740u % (uint)(value & key) % 1916776448u % (uint)key)) {
                    step = 10;
                    break;
                }
                // 179308059 & 64 is 0 here, so handle becomes (short)65534 = -2, and mask becomes
                // 0.
                handle = (short)(65534 + (179308059 & key));
                mask = (uint)(value < 0 ? 1 : 0) & (uint)(value & key) % (uint)key * (uint)key;
                step = 2;
                break;
            case 2:
                // flag is always 0 because of the & 0. With mask 0, (int)~mask is -1, so the
                // product is 0 and key becomes 1762841613.
                flag = (byte)(key & 0);
                key = -((int)(906413487u / (uint)key) * (flag / (int)~mask)) - -1762841613;
                step = 0;
                break;
            case 3:
                // An int shift uses only the low five bits of its count, so << 64 acts as << 0.
                // 4054087205 % 64 is 37, and 37 + 27 gives 64.
                key = ((int)(4054087205u % (uint)value) << value) - -27;
                step = 4;
                break;
            case 4:
                current = primary;
                // count is 1 when ~(value % 2065467063) as unsigned exceeds key, which holds for
                // value 64 since ~64 is -65.
                count = (short)((uint)~(value % 2065467063) > (uint)key ? 1 : 0);
                if (-~(((uint)key > (uint)value ? 1 : 0) | key) == 0) {
                    step = 25;
                    break;
                }
                // On the path from entry the test value is 65, so key drops to -282617190 and
                // dispatch reaches state 5.
                key -= 282617254;
                step = 0;
                break;
            case 5:
                // flag is 0, so the modulo term vanishes and key returns to 64. L89DBB34 then
                // receives current, which is primary, under handle -2.
                key = (-670934868 * flag % (738586629 << key) | key) + 282617254;
                KB89A51C.L89DBB34(handle, current);
                key = flag << (int)(flag / (uint)(key | 1132480260)) ^ (key % ~flag ^ value >> 27);
                // This replaces the previous result. 1846800924 has bit 6 clear, so key becomes
                // 1846800988 - 1852369097 = -5568109, which dispatches to 6.
                key = (1846800924 ^ value) - 1852369097;
                step = 0;
                break;
            case 6:
                key = -(flag >> (int)mask) + key - -5568109;
                // The returned entry is not used.
                KB89A51C.AE0693AA();
                // With count 1, value becomes -1.
                value = (short)(0 - count);
                key = (1650122611 | count) - -1077394213;
                step = 0;
                break;
            case 7:
                key = -1952616010 - (count >> 27) ^ -1952616010;
                // code is the byte that state 9 wraps in LFA9FE92.
                code = AD004B06.K6333086();
                // With flag 0, flag % ~-flag is 0 % uint.MaxValue. key and count both become 0, so
                // the branch to 18 is not taken.
                key = (int)(flag % (uint)~-flag) * (key % (value >>> 4) > key - 506883120 - -87 ? 1 : 0);
                count = (short)(key * 30892);
                if ((0 - key) / 1557310957 != 0) {
                    step = 18;
                    break;
                }
                key = ((key | 1450116817) << ((int)mask >> 0)) + 1590440904;
                step = 0;
                break;
            case 8:
                key = ((int)mask | 906702728) - 906702728;
                step = 9;
                break;
            case 9:
                // On this path primary is replaced here, and the earlier NAND entry stays
                // reachable through current and the L89DBB34 store.
                primary = new F29A8F0A.LFA9FE92(code);
                step = 10;
                break;
            case 10:
                // For key 0 and value -1, the left shift result is 17109135 and the right side is
                // 0, so control continues to 11.
                if (-2104997959 >>> (byte)(70102951u % (uint)~(key & value)) < ((value > 296273084 ? 1 : 0) & flag | 127005745) * (1234311586u % (uint)value == mask ? 1 : 0)) {
                    step = 4;
                    break;
                }
                flag = (byte)(0 >> value);
                step = 11;
                break;
            case 11: {
                F29A8F0A.PEAA23A2 source = primary;
                // stamp is taken from a further AE0693AA entry, and right is taken from primary.
                stamp = KB89A51C.AE0693AA().C52F8EA1();
                right = source.IBBB3532();
                if (3 >> flag == 0) {
                    step = 2;
                    break;
                }
                // With count 0, value becomes 0 and the test below is 1 % -1 = 0. flag then
                // becomes (byte)~0 = 255.
                value = (short)(count * -1350159064 / (int)~(mask & 3903340053u) ^ (187214640 * count | (2025111864 == key ? 1 : 0)));
                if (1 % ~(value ^ count / ~value) != 0) {
                    step = 17;
                    break;
                }
                flag = (byte)~((uint)key < mask ? 1 : 0);
                key -= -613543034;
                step = 0;
                break;
            }
            case 12:
                // ~255 is -256, whose low five bits are 0, so key becomes 0.
                key = ((816681394 >>> ~flag) - value >> count) - 816681394;
                // The inner factor is 0 when count is 0, so the shift amount is right & 31. stamp
                // is then shifted logically right by primary's value.
                secondary = new F29A8F0A.BF3E65B1((int)stamp >>> (right & (((uint)(-count) > 3196273825u ? 1 : 0) * ((int)mask >>> (320646659 & key)) ^ 31)));
                step = 13;
                break;
            case 13:
                // With flag 255 and key 0, both comparisons give 1, so value becomes 1. flag then
                // becomes 0 on the next line.
                value = (short)(((uint)(1713739914 - (flag + 1236239914)) < 3247654057u ? 1 : 0) | (key > ~flag ? 1 : 0) << (count >> 25));
                flag = (byte)((uint)value / 3165828254u);
                if ((int)(mask % 1234876809u) == (value ^ 496121660)) {
                    step = 2;
                    break;
                }
                key = (-403845296 >> -366499272 % ~(short)mask / (key - 148904)) - 508447901;
                step = 0;
                break;
            case 14: {
                key = -945081923 * (int)mask;
                F29A8F0A.PEAA23A2 source = secondary;
                // A further entry is taken and paired with secondary, again stored complemented.
                right = ~KB89A51C.AE0693AA().IBBB3532();
                left = ~source.IBBB3532();
                flag = (byte)(~(237015715u % (uint)(value - flag)) == (uint)(2200036884u < flag ? 1 : 0) ? 1 : 0);
                key = 1804250332 ^ (int)(2385334692u % (uint)(-843937000 - flag));
                step = 0;
                break;
            }
            case 15:
                // key & 31 is 24 here, and 2042523536 >> 24 << 10 is 123904, so key cancels to 0.
                key = -123904 + (2042523536 >> key << 10);
                // right & left is ~(a | b), the NOR of that entry and secondary.
                KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
                step = 16;
                break;
            case 16:
                mask = 2735457047u & (uint)flag << (int)mask;
                step = 17;
                break;
            case 17:
                // Only the low byte of the added sum depends on value. With value 1 that byte is
                // 132.
                mask = 3072177811u ^ (byte)(value + 856906894 - -2096186357);
                step = 18;
                break;
            case 18:
                // mask becomes value. The key assignments below end at -1961793115, which leads to
                // state 19.
                mask = (uint)value % 4022329342u;
                code = (byte)(-214287032 + 35753473 * ((int)(109978809u + flag % (uint)~count) % -554729392));
                key <<= 9;
                key = (count & count) % value - 1961793115;
                step = 0;
                break;
            case 19:
                key = ((int)mask - value ^ 780832931) % -1239997654 + flag - 780832931;
                // code here is the value computed in state 18, not the byte read in state 7.
                KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(code));
                // 1845193747 % 1377034754 is 468158993, which is nonzero, so control goes to 22 to
                // read marker.
                if ((int)(1845193747u / (uint)(value << 0) % 1377034754u) % 588421053 != 0) {
                    step = 22;
                    break;
                }
                count = (short)(541314u / (uint)~(((int)mask > -461334472 ? 1 : 0) / -1658489050));
                key = (int)((uint)key / (uint)~flag) << (int)mask * 951302151 - (int)mask ^ 168955818;
                step = 0;
                break;
            case 20:
                key = (4 >> ((int)mask >> 11)) + -4;
                step = 21;
                break;
            case 21:
                step = 36;
                break;
            case 22:
                // marker sets how many passes run through states 23 to 29.
                marker = AD004B06.K6333086();
                step = 23;
                break;
            case 23: {
                // The right side contains the factor ((mask & value) >> value), which is 0 for
                // mask 1 and value 1 on every pass, so this branch is not taken there.
                if ((key & -389497765) > (int)(2107385605u / (uint)(-377312349 >> count + -1858488769)) * (((int)mask & value) >> value)) {
                    step = 17;
                    break;
                }
                // source is taken first, so left ends up as the complement of the first entry and
                // right as the complement of the second.
                F29A8F0A.PEAA23A2 source = KB89A51C.AE0693AA();
                right = ~KB89A51C.AE0693AA().IBBB3532();
                left = ~source.IBBB3532();
                // With count 0, mask becomes 0, which the decrement in state 28 relies on.
                mask = (uint)(count % ~key);
                key = -844157377 ^ ((value > -65 ? 1 : 0) ^ value % -1196490955) & (ushort)(((int)mask >> value) * 1236395710);
                step = 0;
                break;
            }
            case 24:
                key = (int)((uint)((int)mask * ~flag) / (uint)~count);
                step = 25;
                break;
            case 25:
                // Same NAND pattern as state 49, handed on directly.
                KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right | left));
                // This handle comes from AD004B06, and state 26 reads from it.
                handle = AD004B06.K42FE93E();
                key = (uint)~count < (uint)(2032351268 >> count) ? 1 : 0;
                if ((uint)((flag + (key << flag)) % ((uint)(value / ~key) > 2478388282u ? 1 : 0)) / 473947651u != 0u) {
                    step = 23;
                    break;
                }
                // With count 0 and (int)~mask equal to -1, key becomes 251910664, which leads to
                // 26.
                key = 251910664 + (int)((uint)(count >>> 2) % (uint)~(755747332 % (int)~mask));
                step = 0;
                break;
            case 26:
                key = count - -10573 + -10573;
                // The loop condition works out to 0 <= -897121013, so HD0F6727 runs once.
                do {
                    current = KB89A51C.HD0F6727(handle);
                } while (key % ~key >>> (flag << 13) <= (int)(mask - 897121013u));
                key -= -67402761;
                step = 0;
                break;
            case 27:
                key = 31017 & count;
                // The J12218AC result of the entry just read is handed on.
                KB89A51C.H80E5739(current.J12218AC());
                value = (short)((int)(3105823034u / (uint)~flag) % -290227415 >> key >> ((int)((uint)count % ~mask) | count));
                key = ~((-772588597 & value) - 453000343) ^ -1559708256;
                step = 0;
                break;
            case 28:
                key = -896388053 % key * -73043143 >>> -2085137533 % ~(flag << 8) ^ -1867256173;
                // With mask 0, the subtrahend is 0u - uint.MaxValue, which wraps to 1, so marker
                // drops by one. A marker of 0 wraps to 255.
                marker = (byte)(marker - ((uint)(-2 >> value) * mask - uint.MaxValue));
                // -107551330 % -1 is 0, so count stays 0.
                count = (short)(-(-107551330 % ~count));
                key = ((int)((uint)value % (uint)~value) + count == ((1798126126 | key) & 2115675033 / ~count) ? 1 : 0) / 1283831197 ^ 1434517407;
                step = 0;
                break;
            case 29: {
                key = (85686435 << (((uint)value < flag ? 1 : 0) << (int)mask / (int)~mask) | (int)(3734642181u / (uint)~(value & 1855521854) / ~mask)) ^ 85686435;
                byte previous = marker;
                // Subtracting uint.MaxValue adds 1 modulo 2^32. mask goes from 0 to 1 and value
                // from 0 to 1, which restores the values state 23 sees on its first pass.
                mask -= uint.MaxValue;
                value ^= 1;
                // Control returns to 23 while the decremented marker is nonzero. A marker of 3
                // runs states 23 to 29 three times, and a marker of 0 runs them 256 times.
                if (previous != 0) {
                    step = 23;
                    break;
                }
                if ((39942 | count) == 0) {
                    step = 11;
                    break;
                }
                // On exit key is -987379052, which dispatches to 30.
                key = -987379052 + (-(count & (848121012 & (int)mask)) + count);
                step = 0;
                break;
            }
            case 30:
                // On the exit path the masked bits come to exactly 131201, so key becomes 0.
                key = -131201 + (1210234025 & (key << 8 ^ -1860905339));
                step = 31;
                break;
            case 31: {
                F29A8F0A.PEAA23A2 source = KB89A51C.AE0693AA();
                right = ~KB89A51C.AE0693AA().IBBB3532();
                left = ~source.IBBB3532();
                // flag is 0, so -432825938 % -1 is 0 and mask becomes 0.
                mask = (uint)(sbyte)(520613807 & -432825938 % ~flag);
                // 0 >= value is false for value 1, so state 32 is reached through dispatch.
                if ((uint)((int)(mask >> 22) * (-1801562868 >> (int)mask)) >= (uint)(value * 1)) {
                    step = 33;
                    break;
                }
                key = ~(flag | flag) * -512 ^ 606701477;
                step = 0;
                break;
            }
            case 32:
                // The last shift amount is mask - ~key, which is key + 1. For key 606700965 that
                // amount is 6, and key << 6 is 174156096, so key becomes 0.
                key = (((int)mask ^ key + flag) << flag << (int)mask - ~key) - 174156096;
                // NOR pattern again, this time kept as secondary instead of being handed on.
                secondary = new F29A8F0A.BF3E65B1(right & left);
                step = 33;
                break;
            case 33:
                // For value 1 the divisor is ~0u, so mask becomes 3701511317.
                mask = 3701511317u % ~((uint)value % 4211950253u % (uint)value);
                if (flag >>> (int)(4273281537u % (uint)~count) * -1750835199 != 0) {
                    step = 1;
                    break;
                }
                key = flag | (int)mask % -6904900;
                flag = (byte)((uint)~~value / (uint)(1673256842 > (int)mask ? 1 : 0));
                // (int)mask is -593455979, so the division gives 0 and code becomes 1.
                code = (byte)(379064506 / (int)mask + 1);
                if (key == 0) {
                    step = 4;
                    break;
                }
                step = 34;
                break;
            case 34:
                if ((-58470445 | (short)(-count)) == (int)(4081142311u ^ mask)) {
                    step = 13;
                    break;
                }
                if ((439791932 & count) != 0) {
                    step = 31;
                    break;
                }
                // Shifts bind tighter than & and ^. On this path the result is 1015290770, which
                // leads to 35.
                key = 1015290768 ^ (int)mask << key >> 0 >>> 29 & -1942620354;
                step = 0;
                break;
            case 35:
                key = -6539479 + flag % (int)(flag % (uint)(key << key % key));
                // primary now wraps code 1.
                primary = new F29A8F0A.LFA9FE92(code);
                count = (short)(916932104 << (365911472 >>> (int)((uint)((int)mask | key) % (uint)~count)));
                step = 36;
                break;
            case 36:
                // -1 | flag is always -1.
                count = (short)(-1 | flag);
                // Both sides are unsigned. For mask 3701511317 the left side stays below 2^31 and
                // the right side is 3598013213, so the branch is not taken.
                if ((1737118103u - mask / 2296959324u ^ 1169228676u) >= 3231254809u - (3928208700u | mask >> 24)) {
                    step = 43;
                    break;
                }
                key = (-40099443 / (-114626937 >>> -1631726417 + flag) & -861693513 << (1175064065 << (count >>> count))) + 864249119;
                step = 0;
                break;
            case 37: {
                key = 482599136 ^ (-431888158 | 1696690078 % (int)mask) + (key ^ key) * (flag ^ -742927198) + (flag ^ -453255458);
                F29A8F0A.PEAA23A2 source = primary;
                // right is read from secondary, the NOR, and left from primary.
                right = secondary.IBBB3532();
                left = source.IBBB3532();
                if ((value % ~((int)mask > flag ? 1 : 0) | -675375959) >>> ~flag / (int)mask == 0) {
                    step = 34;
                    break;
                }
                key = ~key - 1338984842;
                step = 0;
                break;
            }
            case 38:
                key = ((int)mask ^ 1921967807 / flag) - -1366148351;
                // Hands on the sum of the two values.
                KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right + left));
                // The left side is 0 and the right side is positive here, so control goes to 39.
                if ((~count ^ (int)(1780563346u % (uint)~(flag % count)) % flag) > -1532554723 * (-(int)mask ^ count) - flag) {
                    step = 4;
                    break;
                }
                step = 39;
                break;
            case 39:
                // key & 31 is 9, so mask >> 9 is 0x6E504A. Masked with -834177414 that gives
                // 0x46504A, and count keeps the low 16 bits, 20554.
                count = (short)((int)(mask >> (key >> (key == -234107506 ? 1 : 0))) & (-1668388426 >> value % 1259220773) - -16799);
                // The low 16 bits of the sum are 0xFFFF, so handle becomes -1.
                handle = (short)((~(int)mask << value) + -1186846421);
                flag = (byte)(short)(-(int)(1334144782u / (uint)count) * ((int)((uint)count % 967987627u) % -391325821));
                key = -352511359 ^ (-1859865086 + (3641966246u > mask ? 1 : 0) * count) * 211994;
                step = 0;
                break;
            case 40:
                key = -591176638 ^ -(int)(mask & mask);
                // current is reloaded from the handle.
                current = KB89A51C.HD0F6727(handle);
                if (value << 30 >>> (1158552359 | key) % 833518638 / ~(value >>> value) == 0) {
                    step = 9;
                    break;
                }
                key = 231501242 ^ ((int)(flag % 3006977705u) << key + flag) * (key << (int)mask) >> (-2028799078 ^ (value ^ (int)mask));
                step = 0;
                break;
            case 41:
                key = 58694 - count - 6577619;
                // Same step as state 27.
                KB89A51C.H80E5739(current.J12218AC());
                flag = (byte)(547542921 ^ key * 0);
                if (value * 70 == 0) {
                    step = 25;
                    break;
                }
                key = (0 << flag << 8) - -554754839;
                step = 0;
                break;
            case 42:
                key = (int)((uint)key % (uint)~(mask == flag ? 1 : 0)) - 561294318;
                // right comes straight from AD004B06, and state 43 hands it on unchanged.
                right = AD004B06.I0B3001D();
                step = 43;
                break;
            case 43:
                KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right));
                key = -(1720445827 - (flag >>> (int)mask >> 22));
                // handle is recomputed from count and key.
                handle = (short)(~(count + (int)((uint)(506323212 ^ key) / 746607406u)) ^ -44979);
                if ((value ^ -1145384279) == 0) {
                    step = 10;
                    break;
                }
                key = -2046733284 ^ (int)((uint)(57 * count) / 1822351002u) >>> (-2029684606 & 1597645450 << value);
                step = 0;
                break;
            case 44:
                key = 326287457 + (key - 0);
                current = KB89A51C.HD0F6727(handle);
                flag = (byte)((792283553 >> ((uint)key < 2629483676u ? 1 : 0)) / 1982569217 & ((int)mask >> 14 & (int)~((uint)value / 95301426u)));
                if (0u % (uint)~value < (uint)(value * 0)) {
                    step = 46;
                    break;
                }
                mask = (uint)((int)~(194150533u + mask) > (int)(mask % (uint)(49 + key)) ? 1 : 0);
                if ((count * -342586596 < ((int)mask >> (112627636 | (int)mask)) / key ? 1 : 0) > (int)((uint)value % (uint)((count >> 0) - (int)mask))) {
                    step = 16;
                    break;
                }
                mask = (uint)(sbyte)(short)((uint)(2400549274u > mask ? 1 : 0) > (uint)(count / -190935781) ? 1 : 0);
                key = 1997189289 ^ (int)((uint)(flag << 19) / 2298929338u);
                step = 0;
                break;
            case 45:
                key = (flag << 31) - 1720445827;
                // derived is consumed by state 47.
                derived = current.J12218AC();
                if (8651798 * (mask < 1932266129u ? 1 : 0) == 0) {
                    step = 36;
                    break;
                }
                step = 46;
                break;
            case 46:
                mask = (uint)(-(1396199197 ^ 121488313 >> (int)mask));
                if (-1590288466 * count >= ((1925118607 | key) + 520104116) % (int)~(flag % 1882638860u)) {
                    step = 43;
                    break;
                }
                key = 2136413793 ^ -1776146383 / ~(value >>> 7 >>> (int)mask);
                step = 0;
                break;
            case 47: {
                key = -1443620674 + ((-315180379 | (int)mask) >>> (flag << (-1736093689 ^ value)));
                F29A8F0A.PEAA23A2 source = derived;
                left = ~KB89A51C.AE0693AA().IBBB3532();
                right = ~source.IBBB3532();
                // NOR of a fresh entry and derived's value.
                KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
                if ((-310060519 < (1469739663 < key ? 1 : 0) ? 1 : 0) % (-1701202006 / (int)mask) * key != 0) {
                    step = 21;
                    break;
                }
                key = (1084613655 * count ^ value | (906593982u > (uint)count ? 1 : 0)) >>> (int)((uint)((-894484816 | value) % (-1825199451 / key)) / 3013269689u) ^ 1116111624;
                step = 0;
                break;
            }
            case 48:
                key += -743016754;
                return;
            }
        }
    }
}
