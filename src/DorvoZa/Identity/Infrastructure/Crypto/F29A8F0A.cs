
public partial class F29A8F0A
{
    /// <summary>
    /// Runs a loop driven by two locals: step names the next case, and step = -1 sends control to a
    /// dispatcher that turns the sbyte state into a case through (uint)state % 24. The working
    /// cases fetch PEAA23A2 values from KB89A51C.AE0693AA or KB89A51C.HD0F6727 and read operands
    /// from AD004B06. They combine the ints obtained through IBBB3532 with |, &amp;, + or
    /// complements, and hand new BF3E65B1 objects or J12218AC results to KB89A51C.H80E5739. The
    /// remaining statements recompute state, key or scratch to choose the next case. The method
    /// ends only in case 46.
    /// </summary>
    private void B21711BF()
    {
        // left and right carry the two int operands between cases. Where both hold complements, as
        // after cases -2, 25, 37 and 45, a later left | right yields ~(x & y) and left & right
        // yields ~(x | y) by De Morgan's law.
        int left = default;
        short scratch = default;
        int right = default;
        // key is a ushort test value. Case 0 first sets it to 13005 when state is nonzero, and
        // later cases shift, mask or overwrite it; each assignment keeps only the low 16 bits.
        ushort key = default;
        byte operandByte = default;
        short operandShort = default;
        PEAA23A2 loaded = default;
        // counter is loaded from AD004B06.K6333086 in case 29, lowered in case 35 and tested in
        // case 36, which loops back to case 30 while it is nonzero.
        byte counter = default;
        // current, combined, copied and result hold PEAA23A2 values between cases. Each stays at
        // its default until the case that assigns it has run.
        PEAA23A2 current = default, combined = default, copied = default, result = default;
        // The initial 120 gives 120 % 24 = 0 at the dispatcher, so case -2 is the first working
        // case.
        sbyte state = 120;
        // Starting at -1 routes the first pass through the dispatcher instead of straight into a
        // case.
        int step = -1;
        while (true)
        {
            switch (step)
            {
                case -1:
                    {
                        // Casting a negative sbyte to uint sign-extends it first, so state -1
                        // becomes 4294967295, and 4294967295 % 24 is 15, which selects step 33.
                        // Remainders 0 through 23 each have an entry, so the dispatcher always
                        // assigns a new step.
                        switch ((uint)state % 24u)
                        {
                            case 0: step = -2; break;
                            case 1: step = 2; break;
                            case 2: step = 3; break;
                            case 3: step = 6; break;
                            case 4: step = 8; break;
                            case 5: step = 11; break;
                            case 6: step = 13; break;
                            case 7: step = 14; break;
                            case 8: step = 16; break;
                            case 9: step = 20; break;
                            case 10: step = 24; break;
                            case 11: step = 26; break;
                            case 12: step = 27; break;
                            case 13: step = 28; break;
                            case 14: step = 31; break;
                            case 15: step = 33; break;
                            case 16: step = 34; break;
                            case 17: step = 35; break;
                            case 18: step = 36; break;
                            case 19: step = 38; break;
                            case 20: step = 40; break;
                            case 21: step = 41; break;
                            case 22: step = 43; break;
                            case 23: step = 46; break;
                        }
                        continue;
                    }
                case -2:
                    {
                        // top keeps the first PEAA23A2 returned, while the second call's result is
                        // used at once. left gets the complement of the second value's IBBB3532
                        // result and right that of top, so ORing them later gives ~(x & y) of the
                        // two ints.
                        PEAA23A2 top = KB89A51C.AE0693AA();
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~top.IBBB3532();
                        step = 0;
                        continue;
                    }
                case 0:
                    {
                        // state % state is 0 for any nonzero state, so key becomes 13005 here.
                        // Coming from case -2 with state 120, 120 % 120 + 13005 gives 13005. A
                        // zero state would make the remainder throw DivideByZeroException.
                        key = (ushort)(state % state + 13005);
                        if (-1674509687 - key == 0)
                        {
                            step = 9;
                            continue;
                        }
                        step = 1;
                        continue;
                    }
                case 1:
                    {
                        // The products wrap in the default unchecked context, so only their low 32
                        // bits enter the comparison. 8191u % key needs key to be nonzero.
                        if (-1119916785 * (1522054715 * key) + 722881438 <= (int)(8191u % key))
                        {
                            step = 22;
                            continue;
                        }
                        if (!(61976u < (uint)((key >>> 5) * 756998273 * -226427329)))
                        {
                            step = 0;
                            continue;
                        }
                        // The cast to sbyte keeps only the low 8 bits of the int result, and the
                        // dispatcher then reduces those modulo 24.
                        state = (sbyte)((-274695164 & key ^ (int)(key / (uint)(state & state))) + -12367);
                        step = -1;
                        continue;
                    }
                case 2:
                    {
                        // 0 * x is 0, and 0 % state is 0 for a nonzero state, so state becomes
                        // 120, the method's starting value. It survives only on the path to case
                        // 5, because the other path overwrites it.
                        state = (sbyte)(0 * (key * -281701326 * -32078) % state + 120);
                        // If left and right still hold the complements stored by case -2 or 37,
                        // this BF3E65B1 carries ~(x & y). Case 9 reads it back through IBBB3532.
                        combined = new BF3E65B1(left | right);
                        if (1446314658u < (uint)(1100643751 ^ key))
                        {
                            step = 5;
                            continue;
                        }
                        // XOR is associative, so the two constants merge into one mask. 1694509902
                        // ^ 1694509884 is 114, so state becomes ((~key + 1054541678) % state) ^
                        // 114, cut to 8 bits.
                        state = (sbyte)(1694509902 ^ ((~key - -1054541678) % state ^ 1694509884));
                        step = -1;
                        continue;
                    }
                case 3:
                    {
                        state = (sbyte)(key * (state + 24329) - 316424535);
                        step = 4;
                        continue;
                    }
                case 4:
                    {
                        // operandByte is the byte from AD004B06.K6333086. Case 7 reads it as
                        // sbyte, so a byte of 200 becomes -56 before it is wrapped in IB9D9A21.
                        operandByte = AD004B06.K6333086();
                        step = 5;
                        continue;
                    }
                case 5:
                    {
                        bool jumped = false;
                        // The loop ends in one of two ways. break sets jumped and leads to case
                        // 42, while a false loop condition leads to the state update below. Since
                        // key % 1 is 0, whenever key > state this statement sets scratch to 0.
                        do
                        {
                            if ((uint)(key * -1966629810 - key) > (uint)(state * 1480314511))
                            {
                                jumped = true;
                                break;
                            }
                            scratch = (short)((short)key * (sbyte)(key % (key > state ? 1 : 0)));
                        } while ((4268068753u & 1002412468u % (3566274221u % (uint)~(state / 1924705837))) <= (uint)(scratch >> 21 >>> 4));
                        if (jumped)
                        {
                            step = 42;
                            continue;
                        }
                        // -~state equals state + 1 in two's complement, so state 5 gives -~5 = 6
                        // as the dividend. The shift in the divisor uses only the low 5 bits of
                        // its count.
                        state = (sbyte)((uint)(-~state) / (uint)(-911778396 >> (int)((uint)(scratch << 7) % 1259904795u)) + 3u);
                        step = -1;
                        continue;
                    }
                case 6:
                    {
                        state = (sbyte)(-(-575695575 & (-836042483 & state)) + 121);
                        step = 7;
                        continue;
                    }
                case 7:
                    {
                        // current becomes an IB9D9A21 built from the sbyte view of operandByte.
                        // Cases 9 and 45 read it through IBBB3532, and case 44 replaces it with
                        // loaded.J12218AC().
                        current = new IB9D9A21((sbyte)operandByte);
                        // The ushort is promoted to int and shifted by state masked to its low 5
                        // bits. The compound assignment then truncates it back to 16 bits, so bits
                        // moved past bit 15 are lost.
                        key <<= state;
                        state = (sbyte)(449919379 & key);
                        if ((1790737047 ^ -key) <= -242473701 << key * key)
                        {
                            step = 39;
                            continue;
                        }
                        // XOR with 86 flips only bits inside scratch's low byte.
                        scratch = (short)(86 ^ scratch);
                        state = (sbyte)(52 + state);
                        step = -1;
                        continue;
                    }
                case 8:
                    {
                        // Adding 4294967210u wraps to subtracting 86 modulo 2^32. With scratch 0
                        // this yields 4294967210, whose low 8 bits give the sbyte -86.
                        state = (sbyte)((uint)scratch % 2913585306u + 4294967210u);
                        step = 9;
                        continue;
                    }
                case 9:
                    {
                        // right takes the IBBB3532 value of combined, built in case 2, and left
                        // that of current, set in case 7 or 44. Case 10 passes their sum on.
                        PEAA23A2 source = current;
                        right = combined.IBBB3532();
                        left = source.IBBB3532();
                        step = 10;
                        continue;
                    }
                case 10:
                    {
                        // The int sum wraps on overflow before it is wrapped in a BF3E65B1 and
                        // handed to H80E5739. K42FE93E then supplies operandShort, the argument
                        // that cases 12, 21, 33 and 41 pass to HD0F6727.
                        KB89A51C.H80E5739(new BF3E65B1(right + left));
                        operandShort = AD004B06.K42FE93E();
                        if ((uint)((scratch & key) + -1319048192 << (key << state)) / (uint)((288099342 * state | 1746305969) / scratch) >= (uint)(scratch / ~state))
                        {
                            step = 1;
                            continue;
                        }
                        state = (sbyte)(~(state >> 0) % ~(key & state) + 29);
                        step = -1;
                        continue;
                    }
                case 11:
                    {
                        state = (sbyte)(key & (-5265610 >>> key) - -1958476952);
                        step = 12;
                        continue;
                    }
                case 12:
                    {
                        // loaded is the PEAA23A2 that HD0F6727 returns for the current
                        // operandShort. Cases 13, 23, 34 and 44 each derive a value from it
                        // through J12218AC.
                        loaded = KB89A51C.HD0F6727(operandShort);
                        scratch = (short)((uint)(state < (int)((uint)scratch / 3509948703u - key) ? 1 : 0) % (uint)(-930123377 % ((key << 5) + -1808126580)));
                        if ((key & -1960820554) << 7 < -1 - state)
                        {
                            step = 25;
                            continue;
                        }
                        if ((uint)(key * -567102818) % (uint)~-key != 0u)
                        {
                            step = 29;
                            continue;
                        }
                        state = (sbyte)(-1239949944 * state);
                        state = (sbyte)((uint)state % 739829684u - 4294967242u);
                        step = -1;
                        continue;
                    }
                case 13:
                    {
                        state = (sbyte)(116 ^ (sbyte)((uint)~(656379787 >> scratch) % (uint)~((int)((uint)state / (uint)state) == state ? 1 : 0)));
                        // copied takes loaded's J12218AC result, which case 17 later complements
                        // and ORs with another complemented value.
                        copied = loaded.J12218AC();
                        scratch = (short)(915987850 + (2090712083 ^ key >> state) >>> ((uint)scratch < (uint)(-1891830517 >>> state) ? 1 : 0));
                        if (((-660107006 | key - key) & ~key) == 0)
                        {
                            step = 1;
                            continue;
                        }
                        // The two constants share all bits above the low byte, and 1750940123 ^
                        // 1750940140 is 55, so this is state ^ 55 cut to 8 bits. A state of 0
                        // would become 55, and 55 % 24 = 7 selects step 14.
                        state = (sbyte)(state ^ 1750940123 ^ 1750940140);
                        step = -1;
                        continue;
                    }
                case 14:
                    {
                        state = (sbyte)(((int)((uint)(scratch ^ scratch) / (uint)(816948280 + state * 1786818867)) ^ (1562295081 - scratch >>> 3 | -1083619055 % (state * state))) + 529);
                        // left takes the int from AD004B06.I0B3001D. Case 17 wraps it in a
                        // BF3E65B1 before combining it with copied.
                        left = AD004B06.I0B3001D();
                        step = 15;
                        continue;
                    }
                case 15:
                    {
                        // Three tests run in order and pick case 23, 17 or 9. Only when all three
                        // fail does state change and control return to the dispatcher.
                        if (state * 1 / ~((1074072193u < (uint)scratch ? 1 : 0) * state) > -(-8225518 - (scratch + state)))
                        {
                            step = 23;
                            continue;
                        }
                        if ((-1816236315 + (key >>> key) ^ scratch) % -216132805 == 0)
                        {
                            step = 17;
                            continue;
                        }
                        if (scratch % ~key * (key >>> 16) > key)
                        {
                            step = 9;
                            continue;
                        }
                        // The shift count key + -944591194 is masked to 5 bits, and subtracting -8
                        // adds 8 before the value is cut to sbyte.
                        state = (sbyte)((state >>> key + -944591194) - -8);
                        step = -1;
                        continue;
                    }
                case 16:
                    {
                        state = (sbyte)(-252914767 ^ (state | 680072610) ^ -664418789);
                        step = 17;
                        continue;
                    }
                case 17:
                    {
                        // boxed wraps the current left. Past the two tests, the complements of the
                        // IBBB3532 values of copied and boxed are ORed, which gives ~(x & y), and
                        // the result is sent to H80E5739.
                        PEAA23A2 boxed = new BF3E65B1(left);
                        if (scratch - -1727433724 - state <= (int)~~(2215463189u / (uint)scratch ^ (uint)((uint)state < 2209930638u ? 1 : 0)))
                        {
                            step = 7;
                            continue;
                        }
                        if (~key == 0)
                        {
                            step = 29;
                            continue;
                        }
                        PEAA23A2 boxedCopy = boxed;
                        right = ~copied.IBBB3532();
                        left = ~boxedCopy.IBBB3532();
                        KB89A51C.H80E5739(new BF3E65B1(right | left));
                        step = 18;
                        continue;
                    }
                case 18:
                    {
                        scratch = (short)key;
                        scratch = (short)((uint)((470343943 << key) + -1263154903 << state) / (uint)~(key >> (907987870 ^ scratch)));
                        step = 19;
                        continue;
                    }
                case 19:
                    {
                        // 65535 + key, cut to 16 bits, equals key - 1: key 13005 gives 78540,
                        // whose low 16 bits are 13004, and key 0 gives the short -1.
                        operandShort = (short)(65535 + key);
                        key = (ushort)~~key;
                        // Subtracting -1333318475 adds that constant, and the XOR with 1333318506
                        // follows before only the low 8 bits are kept.
                        state = (sbyte)((scratch % 270911545 & -1137312348 >>> state) - -1333318475 ^ 1333318506);
                        step = -1;
                        continue;
                    }
                case 20:
                    {
                        state = (sbyte)((scratch | -2032500485) - -2032500485);
                        step = 21;
                        continue;
                    }
                case 21:
                    {
                        // Reloads loaded from HD0F6727 with the operandShort left by an earlier
                        // case, then goes straight to case 22's test.
                        loaded = KB89A51C.HD0F6727(operandShort);
                        step = 22;
                        continue;
                    }
                case 22:
                    {
                        if (scratch * key >> ((uint)((uint)state > (uint)state ? 1 : 0) < 2293765u ? 1 : 0) < key * 1289746521)
                        {
                            step = 19;
                            continue;
                        }
                        // 2065096912 is shifted by state masked to 5 bits, and the low 16 bits of
                        // the result become the new key.
                        key = (ushort)(2065096912 << state);
                        step = 23;
                        continue;
                    }
                case 23:
                    {
                        // result takes loaded.J12218AC(). Case 25 complements its IBBB3532 value
                        // into right.
                        result = loaded.J12218AC();
                        if ((-130 & ((int)(uint.MaxValue / (uint)(880871084 << key)) | state % ~state)) == (key > 1543955510 ? 1 : 0))
                        {
                            step = 19;
                            continue;
                        }
                        key = (ushort)scratch;
                        // Subtracting -58 adds 58 to the remainder before the low 8 bits are kept.
                        state = (sbyte)(state % (int)((uint)scratch / 2192571682u ^ 1265726016u) - -58);
                        step = -1;
                        continue;
                    }
                case 24:
                    {
                        state = (sbyte)(key - (scratch == state ? 1 : 0));
                        step = 25;
                        continue;
                    }
                case 25:
                    {
                        // pending is the result set in case 23. If no case overwrites left and
                        // right before case 26, its left | right passes ~(x & y) to H80E5739.
                        PEAA23A2 pending = result;
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~pending.IBBB3532();
                        if ((byte)(scratch << (int)((uint)scratch % (uint)~key) ^ state / ~state) == 141323740 << key)
                        {
                            step = 4;
                            continue;
                        }
                        state = (sbyte)(1860344549 ^ -1217311389 << (key < 2080631476 ? 1 : 0) << scratch);
                        step = -1;
                        continue;
                    }
                case 26:
                    {
                        state = (sbyte)(((101250445 & -485313646 * key) + key) / ~(scratch * key));
                        // Sends left | right to H80E5739 first, then reloads left from
                        // AD004B06.I0B3001D for later cases.
                        KB89A51C.H80E5739(new BF3E65B1(left | right));
                        left = AD004B06.I0B3001D();
                        state = (sbyte)((uint)(scratch >> ~state) % (uint)~state | 4020740915u);
                        if (-1339713251 - key == 0)
                        {
                            step = 18;
                            continue;
                        }
                        // -53 is odd, so -53 & (0 or 1) keeps the comparison's result, and state
                        // becomes 12 or 13. At the dispatcher, 12 selects step 27 and 13 selects
                        // step 28.
                        state = (sbyte)(12 + (-53 & (key > (uint)(key & ~scratch) ? 1 : 0)));
                        step = -1;
                        continue;
                    }
                case 27:
                    {
                        // H80E5739 receives a BF3E65B1 built from left alone, without combining it
                        // with right.
                        state = (sbyte)((-24083 | key) - -24134);
                        KB89A51C.H80E5739(new BF3E65B1(left));
                        if (-(state << ~scratch ^ 251) >= 2040849848 + 0 * scratch)
                        {
                            step = 29;
                            continue;
                        }
                        key = (ushort)((int)(key / 473790748u >> (int)((uint)state % 2889754913u)) % (1144270650 | (1518920625 | state)) * (int)((uint)(key >> 15) % (uint)~(-1877260002 & key)));
                        state = (sbyte)(key / ~(-1540815817 * key >>> scratch) - -13);
                        step = -1;
                        continue;
                    }
                case 28:
                    {
                        // A uint divided by uint.MaxValue is 0 unless the dividend equals
                        // uint.MaxValue, so state becomes 51 or 52 before case 10 runs.
                        state = (sbyte)((uint)(scratch / ~scratch & (scratch | -1409286144)) / uint.MaxValue + 51u);
                        step = 10;
                        continue;
                    }
                case 29:
                    {
                        // counter is reloaded from K6333086 here. Case 30 then updates state and
                        // branches.
                        counter = AD004B06.K6333086();
                        step = 30;
                        continue;
                    }
                case 30:
                    {
                        // Casting through byte and then sbyte keeps only the low 8 bits.
                        state = (sbyte)(byte)((state - 1905513142) % state);
                        if ((uint)((int)(3903643542u / (uint)(state / state)) / -1130062325) < (uint)scratch)
                        {
                            step = 10;
                            continue;
                        }
                        state = (sbyte)((2791059948u / (uint)state | 1730485276u) - 1730485262u);
                        step = -1;
                        continue;
                    }
                case 31:
                    {
                        // scratch is promoted to int, so >> 16 leaves only sign bits, and >>> 24
                        // turns them into 0 or 255. (6 + 0) ^ -34 gives -40 for a non-negative
                        // scratch. (6 + 255) ^ -34, cut to 8 bits, gives -37 otherwise.
                        state = (sbyte)(6 + (scratch >> 16 >>> 24) ^ -34);
                        step = 32;
                        continue;
                    }
                case 32:
                    {
                        // operandShort is refreshed from K42FE93E. When the test below holds, case
                        // 12 passes it to HD0F6727.
                        operandShort = AD004B06.K42FE93E();
                        state = (sbyte)(key % -2020876409);
                        if (-((scratch | 1874227088) >>> scratch) >>> key == 0)
                        {
                            step = 12;
                            continue;
                        }
                        // ~state - 5841821 + 5841885 is ~state + 64, which equals 63 - state.
                        state = (sbyte)(~state - 5841821 + 5841885);
                        step = -1;
                        continue;
                    }
                case 33:
                    {
                        state = (sbyte)(1877418254 ^ 1713905074 * (532300193 >>> scratch) / ~(state * key));
                        // loaded is refreshed for the current operandShort before state is rebuilt
                        // from key.
                        loaded = KB89A51C.HD0F6727(operandShort);
                        state = (sbyte)(key >> state);
                        if (~scratch >> ((byte)key >>> (scratch >>> 0) % ~(key & -293304656)) == 0)
                        {
                            step = 45;
                            continue;
                        }
                        // The two constants net to +64 before the value is cut to 8 bits.
                        state = (sbyte)(state + -830617638 - -830617702);
                        step = -1;
                        continue;
                    }
                case 34:
                    {
                        state = (sbyte)(2 >> (scratch - 1 << (int)(54313697u % (uint)~scratch)));
                        // Passes loaded.J12218AC() straight to H80E5739, without combining it with
                        // other values.
                        KB89A51C.H80E5739(loaded.J12218AC());
                        scratch = (short)(0 | scratch);
                        if (((int)((uint)(-2070138484 ^ state) % (uint)~scratch) ^ state) == 0)
                        {
                            step = 0;
                            continue;
                        }
                        state = (sbyte)(~(key >>> key) << (key / ~state / -1853728475 >> (int)(3700311938u / (uint)~(-895378001 & key))) ^ -42);
                        step = -1;
                        continue;
                    }
                case 35:
                    {
                        // -(key & key) is -key, and only its low 8 bits reach state.
                        state = (sbyte)(-(key & key));
                        // The byte cast keeps only the low 8 bits, so the counter drops by
                        // (2316737554 + (key ^ 1978229743)) modulo 256.
                        counter = (byte)(counter - (2316737554u + (key ^ 1978229743u)));
                        if (870427979 >>> (-494253809 >> (int)((uint)(1779588651 % ~scratch) % 3810637972u)) < (-1157661706 & key))
                        {
                            step = 44;
                            continue;
                        }
                        state = (sbyte)(-1969808851 - scratch - -1969808893);
                        step = -1;
                        continue;
                    }
                case 36:
                    {
                        state = (sbyte)(1753665844u % (uint)~-(int)((uint)scratch / (uint)~scratch) ^ 1753665844u);
                        // counter is copied before state gains 51 (state -= -51). A nonzero copy
                        // sends control back to case 30 for another pass, and zero moves on to
                        // case 37.
                        byte counterSnapshot = counter;
                        state -= -51;
                        if (counterSnapshot != 0)
                        {
                            step = 30;
                            continue;
                        }
                        step = 37;
                        continue;
                    }
                case 37:
                    {
                        PEAA23A2 peeked = KB89A51C.AE0693AA();
                        // Same two-fetch pattern as case -2: the complement of the second fetched
                        // value goes to left and that of the first to right.
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~peeked.IBBB3532();
                        if (548526759 * key % -1769160802 / ~((520757687 & key) * 421383094) != 0)
                        {
                            step = 23;
                            continue;
                        }
                        state = (sbyte)(0 - scratch * (key - 2080591112) - -19);
                        step = -1;
                        continue;
                    }
                case 38:
                    {
                        state = (sbyte)(1595939500 % (int)~((uint)scratch % (uint)~(key % ~key / ~scratch)) - -51);
                        step = 39;
                        continue;
                    }
                case 39:
                    {
                        // left & right goes to H80E5739. When both hold complements, this equals
                        // ~(x | y) of the underlying ints.
                        KB89A51C.H80E5739(new BF3E65B1(left & right));
                        // scratch takes the low 16 bits of 212675997 + key.
                        scratch = (short)(212675997 + key);
                        if (33554383 << state == 0)
                        {
                            step = 21;
                            continue;
                        }
                        state = (sbyte)(~(-659219270 >>> scratch) - (state % ~(state >>> 25) == 1026906917 ? 1 : 0) ^ -67);
                        step = -1;
                        continue;
                    }
                case 40:
                    {
                        // By precedence this is 894647462 ^ (state + 894647377).
                        state = (sbyte)(894647462 ^ state + 894647377);
                        operandShort = AD004B06.K42FE93E();
                        if ((int)(1896552468u | (uint)(key & key) / (uint)(scratch / 1)) == ~(1228769716 >>> (state == -1809249780 ? 1 : 0)))
                        {
                            step = 37;
                            continue;
                        }
                        state = (sbyte)((uint)(529067933 < (scratch ^ scratch) ? 1 : 0) % 12928746u - 3145014128u ^ 1149953237u);
                        step = -1;
                        continue;
                    }
                case 41:
                    {
                        state = (sbyte)(-11626 + scratch);
                        // loaded is refreshed, and control goes straight to case 42's tests.
                        loaded = KB89A51C.HD0F6727(operandShort);
                        step = 42;
                        continue;
                    }
                case 42:
                    {
                        if ((3325376154u % (uint)(scratch > -1659894647 ? 1 : 0) - 940605448u == (uint)(-1984171517 << key < key ? 1 : 0) % 2005044524u ? 1 : 0) < (int)((uint)state % 183703u) - scratch)
                        {
                            step = 19;
                            continue;
                        }
                        state = (sbyte)((int)(key % 1889393032u) / ~(473879218 % (scratch / scratch)) << 5);
                        if ((uint)(state ^ state) >= (uint)(-468992757 << state))
                        {
                            step = 32;
                            continue;
                        }
                        state = (sbyte)((scratch == state ? 1 : 0) / ~(state / (scratch % -1717180502)) + 46);
                        step = -1;
                        continue;
                    }
                case 43:
                    {
                        state = (sbyte)((810318225 | scratch) - 810319261);
                        step = 44;
                        continue;
                    }
                case 44:
                    {
                        // current is replaced with loaded's J12218AC result, which case 45 reads
                        // next.
                        current = loaded.J12218AC();
                        step = 45;
                        continue;
                    }
                case 45:
                    {
                        PEAA23A2 latest = current;
                        // right gets the complement of the newly fetched value and left the
                        // complement of current. Case 46 ORs them, giving ~(x & y).
                        right = ~KB89A51C.AE0693AA().IBBB3532();
                        left = ~latest.IBBB3532();
                        if (172 / ~-key == 0)
                        {
                            step = 15;
                            continue;
                        }
                        state = (sbyte)(47 ^ key << (state ^ scratch >> state + -324504063));
                        step = -1;
                        continue;
                    }
                case 46:
                    {
                        // In the final case, state is updated once more, right | left goes to
                        // H80E5739, and the method returns.
                        state = (sbyte)(((key % state ^ -1489537013) << scratch) + -1610612736);
                        KB89A51C.H80E5739(new BF3E65B1(right | left));
                        return;
                    }
            }
        }
    }

    /// <summary>
    /// Runs the same step/state loop with a short state and a 15-entry dispatcher, but enters case
    /// 0 directly. AD004B06.K42FE93E supplies operandShort, KB89A51C.AE0693AA supplies entry, and
    /// case 1 sets state. The working cases pass operandShort and entry together to
    /// KB89A51C.L89DBB34, reload entry through HD0F6727, and send J12218AC results or combined
    /// IBBB3532 values to H80E5739. They also run a countdown held in remaining. Case 27 sends one
    /// last J12218AC result to H80E5739 before returning.
    /// </summary>
    private void F4847515()
    {
        short scratch = default;
        byte key = default;
        int left = default, right = default;
        short factor = default;
        sbyte counter = default;
        // remaining is the countdown read in case 6. Case 13 lowers it, and case 15 loops back to
        // case 7 while it is nonzero.
        byte remaining = default;
        short operandShort = default;
        PEAA23A2 entry = default;
        // state starts at 0 but is not used for dispatch until case 1 has set it.
        short state = default;
        // Called once before the loop starts. Case 1 makes a separate call and keeps that result
        // in entry.
        KB89A51C.AE0693AA();
        // Step 0 enters case 0 directly, so the first pass skips the dispatcher.
        int step = 0;
        while (true)
        {
            switch (step)
            {
                case -1:
                    {
                        // 2^32 is one more than a multiple of 15, so state -1 becomes 4294967295,
                        // which is 0 mod 15 and selects case -2. The value 24635, used in several
                        // cases, gives 24635 % 15 = 5 and selects step 11.
                        switch ((uint)state % 15u)
                        {
                            case 0: step = -2; break;
                            case 1: step = 3; break;
                            case 2: step = 6; break;
                            case 3: step = 8; break;
                            case 4: step = 10; break;
                            case 5: step = 11; break;
                            case 6: step = 13; break;
                            case 7: step = 14; break;
                            case 8: step = 16; break;
                            case 9: step = 17; break;
                            case 10: step = 19; break;
                            case 11: step = 22; break;
                            case 12: step = 23; break;
                            case 13: step = 25; break;
                            case 14: step = 27; break;
                        }
                        continue;
                    }
                case -2:
                    {
                        state = (short)((-1112773093 - state | -217568119 - state) + 5278269);
                        // Hands the current operandShort and entry to L89DBB34 together, after
                        // state has been recomputed.
                        KB89A51C.L89DBB34(operandShort, entry);
                        if (-1742531301 * (state >> -state) / (state + -365472352) == 0)
                        {
                            step = 5;
                            continue;
                        }
                        key = (byte)(~(27159835 & 515725102 >> state) * state);
                        state = (short)((-55396859 >>> state) % 70550308 * (~state << state) - -536873913);
                        step = -1;
                        continue;
                    }
                case 0:
                    {
                        operandShort = AD004B06.K42FE93E();
                        step = 1;
                        continue;
                    }
                case 1:
                    {
                        entry = KB89A51C.AE0693AA();
                        state = 24635;
                        if ((uint)state % (uint)state != 0u)
                        {
                            return;
                        }
                        // With state at 24635, 24635 / 24635 is 1. The shift count reduces to 28
                        // in its low 5 bits, so 1 >> 28 is 0, and 0 ^ 22575 is 22575. Since 22575
                        // = 15 × 1505, the dispatcher then picks case -2, which passes
                        // operandShort and entry to L89DBB34.
                        state = (short)((int)((uint)state / (ushort)state) >> -309324741 - ((-1718764505 | state) >>> (state ^ state)) ^ 22575);
                        step = -1;
                        continue;
                    }
                case 3:
                    {
                        state = (short)(-1099526066 & state ^ 24627);
                        return;
                    }
                case 5:
                    {
                        scratch = (short)((int)((uint)(-(state - state)) / 1166145847u) & state);
                        state = (short)(-1718998310 + state * (303266819 * state + scratch));
                        step = -1;
                        continue;
                    }
                case 6:
                    {
                        // 0u divided by any nonzero uint is 0, so state becomes 24635 whenever
                        // scratch differs from state.
                        state = (short)(24635u + 0u / (uint)(scratch - state));
                        // remaining is the countdown for the loop through cases 7, 13 and 15.
                        remaining = AD004B06.K6333086();
                        step = 7;
                        continue;
                    }
                case 7:
                    {
                        // The short is promoted to int before negation, so -(-scratch) equals
                        // scratch.
                        state = (short)(-(-scratch));
                        state = (short)(2048158466 / ~((scratch + 1) % ~(scratch | (byte)state)));
                        if (((byte)((uint)scratch % 2132328083u) & state) != 0)
                        {
                            step = 15;
                            continue;
                        }
                        state = (short)(state * ((state ^ 2000076467) > scratch ? 1 : 0) & scratch >> (state - 335567011) % -1064782541 ^ 5298);
                        step = -1;
                        continue;
                    }
                case 8:
                    {
                        state = (short)(-27484 + (90 - ((scratch >>> 11) * state >>> 0)));
                        step = 9;
                        continue;
                    }
                case 9:
                    {
                        operandShort = AD004B06.K42FE93E();
                        factor = (short)(~(state - 932430512 >> state) / (int)((uint)((byte)scratch - state) % 3115602869u));
                        if ((14815 ^ scratch) >= state + 32920284)
                        {
                            step = 20;
                            continue;
                        }
                        state = (short)(6184 + (factor / 386355130 + factor * 1 << 21));
                        step = -1;
                        continue;
                    }
                case 10:
                    {
                        state = (short)(state >>> 2 / state ^ -29482);
                        // entry is reloaded by HD0F6727 for the current operandShort. Case 12, 24
                        // or 27 later passes its J12218AC result to H80E5739.
                        entry = KB89A51C.HD0F6727(operandShort);
                        counter = (sbyte)((int)((uint)factor / (uint)~(scratch >> 31) << (3365567644u > (uint)factor ? 1 : 0) - state) % ~factor);
                        // ~ of 0 or 1 is -1 or -2, so state becomes 12036 or 12035. 12036 % 15 = 6
                        // selects step 13, and 12035 % 15 = 5 selects step 11.
                        state = (short)(~(state / ~factor > factor ? 1 : 0) - -12037);
                        step = -1;
                        continue;
                    }
                case 11:
                    {
                        state = (short)(-1966114184 + (counter ^ 1966086790));
                        step = 12;
                        continue;
                    }
                case 12:
                    {
                        // Passes entry.J12218AC() to H80E5739. factor is then rebuilt from a shift
                        // whose count is masked to 5 bits.
                        KB89A51C.H80E5739(entry.J12218AC());
                        factor = (short)(949639834 << scratch * -1024300332);
                        if ((factor ^ state) == 0)
                        {
                            step = 9;
                            continue;
                        }
                        // The comparison yields 0 or 1, so state is 5780 or 5781. 5780 % 15 = 5
                        // selects step 11, and 5781 % 15 = 6 selects step 13.
                        state = (short)((-805317377 < -(int)(620999057u % (uint)~counter) ? 1 : 0) ^ 5780);
                        step = -1;
                        continue;
                    }
                case 13:
                    {
                        state = (short)(-32149 ^ state);
                        // The byte cast keeps only the low 8 bits, so remaining drops by ((counter
                        // | -513582) + 513583) modulo 256.
                        remaining = (byte)(remaining - ((counter | -513582) - -513583));
                        counter = (sbyte)((uint)((counter | scratch + -368908909) >>> ((2058289280 | factor) & -1297954774 % ~scratch)) % 344503183u);
                        // Subtracting 4294961649u wraps to adding 5647 modulo 2^32 before the
                        // short cast.
                        state = (short)((uint)(factor % counter | state) / (uint)((~counter ^ factor) >> 0) - 4294961649u);
                        step = -1;
                        continue;
                    }
                case 14:
                    {
                        state = (short)(((uint)scratch % 4256145687u < 3365859387u ? 1 : 0) ^ -27393);
                        step = 15;
                        continue;
                    }
                case 15:
                    {
                        // remaining is copied before state changes. state + 52029 exceeds the
                        // short range and wraps to state - 13507. A nonzero copy returns to case
                        // 7, and zero goes on to fetch two fresh values.
                        byte remainingSnapshot = remaining;
                        state = (short)(state - -52029);
                        if (remainingSnapshot != 0)
                        {
                            step = 7;
                            continue;
                        }
                        // The complements of the second and first fetched values land in left and
                        // right, where case 16's left & right can use them.
                        PEAA23A2 peeked = KB89A51C.AE0693AA();
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~peeked.IBBB3532();
                        scratch = (short)(state - -319578112);
                        state = (short)(7448 ^ (scratch / -1517442114 ^ 794021111 & (scratch << 0) / 1226755977));
                        step = -1;
                        continue;
                    }
                case 16:
                    {
                        state = (short)((uint)scratch / (uint)counter / (uint)(-156926029 << counter) >> (scratch & -829425753) ^ 24635u);
                        KB89A51C.H80E5739(new BF3E65B1(left & right));
                        if ((0 ^ scratch) >>> 12 <= (int)((uint)(scratch ^ counter) % 1941478442u * 1026241959u ^ 1484653512u))
                        {
                            step = 21;
                            continue;
                        }
                        counter = (sbyte)(byte)(state | state >>> 20);
                        if (3942507118u / (uint)counter >= (uint)(-factor))
                        {
                            step = 24;
                            continue;
                        }
                        operandShort = (short)(state - 1671591046 - -1671631945);
                        key = (byte)(-(~factor / scratch));
                        state = (short)(-400969542 / ~(1 > -1365544556 >>> factor ? 1 : 0) - 400948113);
                        step = -1;
                        continue;
                    }
                case 17:
                    {
                        state = (short)(-1140826053 ^ counter * 1108096694 >>> 6 << factor);
                        // entry is reloaded before case 18's tests choose between case 0, case 21
                        // and the dispatcher.
                        entry = KB89A51C.HD0F6727(operandShort);
                        step = 18;
                        continue;
                    }
                case 18:
                    {
                        if (((uint)factor > (uint)(scratch >> -558270022 / factor) ? 1 : 0) % (int)(key * (1612569405u % (uint)(state / scratch))) == (scratch ^ (byte)(-key)))
                        {
                            step = 0;
                            continue;
                        }
                        if ((((key > 1270542511u ? 1 : 0) ^ key & 1738051347) - 1334579627) / (state << 1) == 0)
                        {
                            step = 21;
                            continue;
                        }
                        state = (short)(~(byte)(scratch & scratch) + 14710);
                        step = -1;
                        continue;
                    }
                case 19:
                    {
                        state = (short)((factor | key) / (int)(377269932u + (uint)scratch / (uint)factor) << (sbyte)key + key ^ 24635);
                        step = 20;
                        continue;
                    }
                case 20:
                    {
                        // loaded comes from entry.J12218AC(). Its complement and the complement of
                        // a freshly fetched value are ORed, giving ~(x & y), and sent to H80E5739.
                        PEAA23A2 loaded = entry.J12218AC();
                        scratch = (short)(counter >>> 3 - key * (factor - factor));
                        PEAA23A2 loadedCopy = loaded;
                        right = ~KB89A51C.AE0693AA().IBBB3532();
                        left = ~loadedCopy.IBBB3532();
                        KB89A51C.H80E5739(new BF3E65B1(right | left));
                        step = 21;
                        continue;
                    }
                case 21:
                    {
                        counter = (sbyte)(~counter * (1686840579 % counter << 22));
                        if (state * (218790929 | counter) >= -2012230883 >> state % factor << ((2072338877 + factor) * -1600429914 & -586302958))
                        {
                            step = 12;
                            continue;
                        }
                        if ((factor ^ factor) < counter)
                        {
                            step = 26;
                            continue;
                        }
                        operandShort = (short)(65491 + (-(-scratch) - -(int)(key / (uint)scratch)));
                        scratch = (short)(state ^ state >>> counter * state);
                        state = (short)(-1824019610 + state * ((-2036787968 << scratch) - -1441302510));
                        step = -1;
                        continue;
                    }
                case 22:
                    {
                        state = (short)(-1283168243 * scratch * key ^ 24635);
                        // entry is reloaded between two state updates, and the branch then either
                        // restarts at case 1 or returns to the dispatcher.
                        entry = KB89A51C.HD0F6727(operandShort);
                        state = (short)((uint)scratch / (uint)~((key ^ counter) >>> 15));
                        if (factor >> 562373548 / factor != counter * (factor >>> scratch ^ counter) >> state + ~scratch)
                        {
                            step = 1;
                            continue;
                        }
                        state = (short)((-counter | key * -1440216296 >> (sbyte)state % ~scratch) + -2112029264);
                        step = -1;
                        continue;
                    }
                case 23:
                    {
                        state = (short)(counter * 191208293 & -(counter * scratch));
                        step = 24;
                        continue;
                    }
                case 24:
                    {
                        // Passes entry.J12218AC() to H80E5739 before scratch, counter,
                        // operandShort and state are recomputed.
                        KB89A51C.H80E5739(entry.J12218AC());
                        scratch = (short)((int)((uint)((153482134 ^ key) % -1819754832) / (uint)~((-1313821125 >>> key) / (factor ^ key))) / -1021032554);
                        if (!((uint)((state & 1434770987) + -1306836175 >>> 13) < 4203575603u))
                        {
                            step = 18;
                            continue;
                        }
                        counter = (sbyte)(0 / ~counter);
                        operandShort = (short)(643072514 + ((-1484415054 << factor) - 252819203) * (counter - (-961255912 | key)));
                        counter = (sbyte)((int)((uint)(-state) / (uint)(1609468676 & factor)) & ((ushort)(key & 2065796898) ^ scratch));
                        state = (short)((uint)((-1271462755 >> scratch) * (-1970518856 << 227474199 % ~scratch)) % (uint)(1664423685 * (1048706875 / ~state) + (int)(1587437861u / (uint)~state)) ^ 1285623633u);
                        step = -1;
                        continue;
                    }
                case 25:
                    {
                        state = (short)((key / (key % state) | 1950606063) % ~scratch);
                        step = 26;
                        continue;
                    }
                case 26:
                    {
                        // entry is reloaded for the current operandShort.
                        entry = KB89A51C.HD0F6727(operandShort);
                        key = (byte)((int)(key % (uint)~counter) ^ 161540235 % ~(state | scratch) + (ushort)(-1627334517 + counter));
                        // The uint quotient is 0 or 1 divided by 4294967295 or 4294967294, which
                        // is 0, and subtracting 4294941812u then wraps to 25484. So whenever key
                        // is nonzero, state becomes 25484, and 25484 % 15 = 14 leads to case 27.
                        state = (short)((uint)(counter < scratch - scratch ? 1 : 0) / (uint)~(4273697418u > (uint)(-1004164319 / key) ? 1 : 0) - 4294941812u);
                        step = -1;
                        continue;
                    }
                case 27:
                    {
                        // counter + -3346 - -3346 is just counter. Case 27 then passes
                        // entry.J12218AC() to H80E5739 and returns.
                        state = (short)(counter + -3346 - -3346);
                        KB89A51C.H80E5739(entry.J12218AC());
                        return;
                    }
            }
        }
    }

    /// <summary>
    /// Runs the step/state loop again, this time with an int state and a 15-entry dispatcher. The
    /// working cases read ints from AD004B06.D7B97530 and shorts from AD004B06.I781F008, and load
    /// PEAA23A2 values through KB89A51C.HD0F6727. They pass BF3E65B1 objects or J12218AC results to
    /// KB89A51C.H80E5739. A countdown in counter, read from AD004B06.D82837BB, repeats cases 4
    /// through 8. The method returns only from case 26.
    /// </summary>
    private void NAA6FD3F()
    {
        int left = default;
        sbyte mix = default;
        short operandShort = default;
        byte key = default;
        sbyte modifier = default;
        PEAA23A2 loaded = default;
        int right = default;
        byte counter = default;
        PEAA23A2 combined = default, copied = default;
        // As a uint, -1296855136 is 2998112160 = 15 × 199874144, so the first dispatch lands on
        // case -2.
        int state = -1296855136;
        int step = -1;
        while (true)
        {
            switch (step)
            {
                case -1:
                    {
                        switch ((uint)state % 15u)
                        {
                            case 0: step = -2; break;
                            case 1: step = 1; break;
                            case 2: step = 3; break;
                            case 3: step = 5; break;
                            case 4: step = 6; break;
                            case 5: step = 7; break;
                            case 6: step = 8; break;
                            case 7: step = 9; break;
                            case 8: step = 16; break;
                            case 9: step = 19; break;
                            case 10: step = 21; break;
                            case 11: step = 23; break;
                            case 12: step = 24; break;
                            case 13: step = 25; break;
                            case 14: step = 26; break;
                        }
                        continue;
                    }
                case -2:
                    {
                        // left takes the int from D7B97530, which case 0 wraps in a BF3E65B1 and
                        // hands to H80E5739.
                        left = AD004B06.D7B97530();
                        step = 0;
                        continue;
                    }
                case 0:
                    {
                        KB89A51C.H80E5739(new BF3E65B1(left));
                        if ((sbyte)(((state | state) == -1592163795 ? 1 : 0) & (-1347671494 >> state) % -1826485757) == 0)
                        {
                            step = 2;
                            continue;
                        }
                        // Anything ANDed with 0 is 0, so state resets to 0. The next line gives
                        // -916538788 - 1576043386 = -2492582174, which wraps to 1802385122. That
                        // value is 2 mod 15, so the dispatcher picks step 3.
                        state = (376986 | 1546930191 / ~(-1834631920 == state ? 1 : 0)) & 0;
                        state = -916538788 + (state - 1576043386);
                        step = -1;
                        continue;
                    }
                case 1:
                    {
                        state = 1712646957 + state - -779935217;
                        step = 11;
                        continue;
                    }
                case 2:
                    {
                        // key takes the low 8 bits of state.
                        key = (byte)state;
                        if ((2937137674u > (uint)(key / -1123376333) / (uint)state ? 1 : 0) > key + ((260721717u > (uint)(-key) ? 1 : 0) + (key << 771869063 * state)))
                        {
                            step = 20;
                            continue;
                        }
                        state = (-1086595141 + (state >> state)) % key - 82093618;
                        step = -1;
                        continue;
                    }
                case 3:
                    {
                        state = -1846596104 / (key - (state == 797374234 ? 1 : 0)) - 1285313911;
                        // counter is the countdown read from D82837BB. Case 8 lowers it and loops
                        // to case 4 while it is nonzero.
                        counter = AD004B06.D82837BB();
                        step = 4;
                        continue;
                    }
                case 4:
                    {
                        key = (byte)~(short)(state | 548809996);
                        if ((0 * state >>> key ^ (3784463929u < (uint)state ? 1 : 0) / (state * state) / key) != 0)
                        {
                            step = 17;
                            continue;
                        }
                        state = 1729885755 + (int)(907405877u % (uint)((key << 10) + (-309480055 | key))) ^ 1579161583;
                        step = -1;
                        continue;
                    }
                case 5:
                    {
                        state = -1296855136 ^ (state % key & (int)(1807573684u / key)) / 1770070970;
                        // operandShort from I781F008 is the argument that cases 6 and 23 pass to
                        // HD0F6727.
                        operandShort = AD004B06.I781F008();
                        mix = (sbyte)(-620756992 == key % (byte)state ? 1 : 0);
                        state = ~(state << 0) & 313604 ^ -1911243856;
                        step = -1;
                        continue;
                    }
                case 6:
                    {
                        state = -1296855135 + ~(int)(1319859348u / (uint)state);
                        loaded = KB89A51C.HD0F6727(operandShort);
                        mix = (sbyte)(mix ^ state ^ (int)~((uint)(state == key ? 1 : 0) ^ (uint)state / (uint)state));
                        state = 942350111 ^ (int)((uint)(455146295 * mix >>> 13) % 394410262u & (uint)(968786975 << state) % 4010850954u);
                        step = -1;
                        continue;
                    }
                case 7:
                    {
                        state = (state & 897956609 >>> mix) / mix - 1296855136;
                        // Passes loaded.J12218AC() to H80E5739. mix then copies key, read as
                        // sbyte, so 200 becomes -56.
                        KB89A51C.H80E5739(loaded.J12218AC());
                        mix = (sbyte)(key - 0);
                        if (((int)((uint)state / 662365210u) & (int)((uint)(state == 35905295 ? 1 : 0) / (uint)(state >>> mix)) >> 27) != 0)
                        {
                            step = 22;
                            continue;
                        }
                        // key % key is 0 for a nonzero key, so state is 1445900856. That value is
                        // 6 mod 15, which leads the dispatcher to step 8.
                        state = 1445900856 ^ (int)((uint)key % (uint)key);
                        step = -1;
                        continue;
                    }
                case 8:
                    {
                        state = 989122597 + (-946973388 ^ (mix | state | -1575421402) | (state | key) + ((int)(key % (uint)mix) >> 16));
                        // counter drops by the byte-truncated value of -82 + mix % (...), so only
                        // the low 8 bits of the subtrahend count.
                        counter = (byte)(counter - (-82 + mix % (-1658767442 - ((mix >> key) - (848189363 ^ state)))));
                        // The copy is taken before key is flipped by ^ 243. A nonzero counter
                        // loops to case 4, which recomputes key from state, so the flipped key
                        // carries on only once counter reaches zero.
                        byte counterSnapshot = counter;
                        key ^= 243;
                        if (counterSnapshot != 0)
                        {
                            step = 4;
                            continue;
                        }
                        // Subtracts twice the flipped key from state.
                        state -= key + key;
                        if (164u % (uint)(62855 % key ^ state >> 0) < (uint)(state ^ (state | mix)))
                        {
                            step = 15;
                            continue;
                        }
                        state = (sbyte)(key << (177173534 ^ mix) >> -~mix) + -1861593295;
                        step = -1;
                        continue;
                    }
                case 9:
                    {
                        state = -1895584256 ^ ((int)((uint)(-1599872983 % mix) % (uint)state) | state >> key >> 12) & 1034969970;
                        // The complements of the second and first fetched values go to left and
                        // right, ready for case 10.
                        PEAA23A2 peeked = KB89A51C.AE0693AA();
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~peeked.IBBB3532();
                        mix = (sbyte)((int)((uint)state / 2525366145u % 430325412u) * state | -1961688265);
                        step = 10;
                        continue;
                    }
                case 10:
                    {
                        // combined holds left & right, which for two complements is ~(x | y). Case
                        // 13 reads it back through IBBB3532.
                        combined = new BF3E65B1(left & right);
                        step = 11;
                        continue;
                    }
                case 11:
                    {
                        // For any nonzero key, 2495196040u % key is below 256, so >> 28 gives 0
                        // and the quotient is 0. The comparison is therefore false, and key
                        // becomes 0.
                        key = (byte)(2131685421 < ((int)(2495196040u % key) >> 28) / 1169559599 ? 1 : 0);
                        step = 13;
                        continue;
                    }
                case 13:
                    {
                        PEAA23A2 combinedCopy = combined;
                        // left holds a freshly fetched value and right the value of combined,
                        // neither complemented. Case 14 passes their wrapped sum to H80E5739.
                        left = KB89A51C.AE0693AA().IBBB3532();
                        right = combinedCopy.IBBB3532();
                        step = 14;
                        continue;
                    }
                case 14:
                    {
                        KB89A51C.H80E5739(new BF3E65B1(left + right));
                        step = 15;
                        continue;
                    }
                case 15:
                    {
                        // operandShort is reread and immediately used to reload loaded.
                        operandShort = AD004B06.I781F008();
                        loaded = KB89A51C.HD0F6727(operandShort);
                        mix = (sbyte)(-1536660278 % ~key > 656075707 >>> mix ? 1 : 0);
                        if ((int)((uint)(key * -233062264 << (-963081825 >>> mix)) % (uint)(-964006466 % (key - 1813257388))) + (~key >> key) > 343990937 * state)
                        {
                            step = 2;
                            continue;
                        }
                        mix = (sbyte)(key | -286012043);
                        state = -104973809 + (-state << mix);
                        step = -1;
                        continue;
                    }
                case 16:
                    {
                        // (x | 3) has its two low bits set, so the shift count masked to 5 bits is
                        // at least 3. 1 >>> count is then 0, and state becomes -1296855456.
                        state = 1 >>> (mix >>> (-2080147652 >> key) | 3) ^ -1296855456;
                        // copied takes loaded.J12218AC(). Case 20 complements its IBBB3532 value
                        // into left.
                        copied = loaded.J12218AC();
                        step = 17;
                        continue;
                    }
                case 17:
                    {
                        // key keeps the low 8 bits of key ^ -1109768867.
                        key = (byte)(key ^ -1109768867);
                        if (key % (uint)(310502204 << key ^ (2250624542u > (uint)(-state) ? 1 : 0)) <= (uint)(~key / 16777196 - 405123865 / (2008209947 ^ state)))
                        {
                            step = 10;
                            continue;
                        }
                        step = 18;
                        continue;
                    }
                case 18:
                    {
                        modifier = (sbyte)(-413919629 >>> (byte)(mix % 1704280994));
                        if (-1919687018 - key > (modifier + key | 1102550665) << -state)
                        {
                            step = 14;
                            continue;
                        }
                        state = 414677460 ^ mix >> modifier % modifier / -382177006 % -1616916601;
                        step = -1;
                        continue;
                    }
                case 19:
                    {
                        state = 2056471319 / ~(key >>> 31) * (~mix - (modifier > state ? 1 : 0) | mix ^ 949912712) + 941640521;
                        step = 20;
                        continue;
                    }
                case 20:
                    {
                        // right gets the complement of a freshly fetched value and left the
                        // complement of copied. If they are unchanged when case 21 runs, its right
                        // | left passes ~(x & y) to H80E5739.
                        PEAA23A2 copiedValue = copied;
                        right = ~KB89A51C.AE0693AA().IBBB3532();
                        left = ~copiedValue.IBBB3532();
                        state = (byte)(modifier / -258131160);
                        state = ((-1296926431 << (2106729614 & mix) ^ -1876612452 & -modifier) << mix) - 1413821912;
                        step = -1;
                        continue;
                    }
                case 21:
                    {
                        state = (883243800 & (modifier ^ modifier)) * ((int)((uint)state % key) | 1899653632) & (modifier & 10749702) * (-1976371286 >> modifier >> key);
                        KB89A51C.H80E5739(new BF3E65B1(right | left));
                        modifier = (sbyte)((1636844560 + state == ~key ? 1 : 0) * (143839408 >> (state ^ modifier | -2326)));
                        if ((modifier >> 548230973 / key) * -1340444869 << 0 != 0)
                        {
                            step = 13;
                            continue;
                        }
                        step = 22;
                        continue;
                    }
                case 22:
                    {
                        if ((831998504 ^ (299041808 ^ key)) == ~(-852492289 ^ -826556394 << key >>> 12))
                        {
                            step = 18;
                            continue;
                        }
                        state = mix >> state;
                        // The comparison yields 0 or 1, so 65534 ^ 0 or 65534 ^ 1, cast to short,
                        // gives -2 or -1. That is the operandShort later passed to HD0F6727 by
                        // case 6 or 23.
                        operandShort = (short)((-192336122 + ((state ^ 262638379) << (-1532990333 >>> state)) < state ? 1 : 0) ^ 65534);
                        key = (byte)((mix | 732033599) << mix & (int)((uint)((mix + 830650799) / state) / (uint)(key << 10 ^ -1054408156)));
                        state = (modifier ^ state) - 1264372322;
                        step = -1;
                        continue;
                    }
                case 23:
                    {
                        state = 260340510 % mix << -(int)(1897812270u % (uint)~(mix / 69271201)) ^ 17301621;
                        loaded = KB89A51C.HD0F6727(operandShort);
                        if ((uint)state / (uint)~modifier != 0u)
                        {
                            step = 0;
                            continue;
                        }
                        step = -1;
                        continue;
                    }
                case 24:
                    {
                        // Passes loaded.J12218AC() to H80E5739 and reads a new left from D7B97530,
                        // which case 25 wraps in a BF3E65B1.
                        KB89A51C.H80E5739(loaded.J12218AC());
                        left = AD004B06.D7B97530();
                        mix = (sbyte)(1242866873 / ((byte)(state + -121956419) - 238555157));
                        if (-(-mix) - (-1801349448 == (modifier ^ modifier) ? 1 : 0) != mix)
                        {
                            step = 13;
                            continue;
                        }
                        // Addition binds tighter than ^, so modifier is added to 27881472 before
                        // the XOR.
                        state = 27881472 + modifier ^ 329265674;
                        step = -1;
                        continue;
                    }
                case 25:
                    {
                        state = 117 ^ state % (~key | modifier) % ~(key % 1572393985 >>> -state);
                        // Passes a BF3E65B1 built from left alone to H80E5739.
                        KB89A51C.H80E5739(new BF3E65B1(left));
                        if ((~mix | modifier) * (int)((uint)state % (uint)~modifier) == 0)
                        {
                            step = 14;
                            continue;
                        }
                        state = -1137670385 / (state ^ modifier) % (-1281922922 + modifier) & modifier + 1779508261 >>> 6 >>> 10 ^ -1005703875;
                        step = -1;
                        continue;
                    }
                case 26:
                    {
                        // key is a byte, so key >>> 13 is 0, and state becomes 117 just before the
                        // method returns.
                        state = 117 + (key >>> 13);
                        return;
                    }
            }
        }
    }
}
