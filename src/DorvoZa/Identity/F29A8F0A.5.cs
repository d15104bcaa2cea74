// ReSharper disable InconsistentNaming


public partial class F29A8F0A
{
    /// <summary>
    /// KE2C5416 makes one KB89A51C.AE0693AA call whose result is dropped, then takes two more
    /// values from it and reads their IBBB3532 results. It passes complemented combinations of
    /// those results back through KB89A51C.H80E5739 as BF3E65B1 objects. A byte state drives a
    /// switch on state % 3: 0 looks up a slot by an AD004B06 index, 1 goes to L2, which recomputes
    /// the operands, and 2 goes to L3, which passes the final AND.
    /// </summary>
    private void KE2C5416()
    {
        byte junk = default;
        sbyte shiftJunk = default;
        byte noise = default;
        // loaded is assigned only by the guarded J12218AC read, so L2 sees whatever that guard
        // last allowed, or the default if it never passed.
        PEAA23A2 loaded = default;
        // Jumping back here re-enters the outer loop, so fresh operands are fetched and a new slot
        // index is read.
        L0: ;
        int left;
        byte state;
        int right;

        while (true)
        {
            KB89A51C.AE0693AA();
            // second is obtained before the value whose complement becomes left, so left comes
            // from the later call and right from the earlier one.
            PEAA23A2 second = KB89A51C.AE0693AA();
            left = ~KB89A51C.AE0693AA().IBBB3532();
            right = ~second.IBBB3532();
            // ~a | ~b equals ~(a & b), so this passes the complement of the AND of the two
            // IBBB3532 results; for example, 6 and 3 give ~2 = -3.
            KB89A51C.H80E5739(new BF3E65B1(left | right));
            // slotIndex is read once per outer pass, before the slot lookup that uses it.
            short slotIndex = AD004B06.J72AFA1E();
            // With 12, state % 3u is 0, so the first dispatch falls through the switch to the slot
            // lookup instead of jumping.
            state = 12;
            // state | state is just state, so this guard only checks for zero, and 12 passes it.
            if ((state | state) != 0)
            {
                while (true)
                {
                    // case 0 breaks out to the slot code below, case 1 jumps to L2 inside this
                    // loop, and case 2 jumps to L3 past both loops, which is the only way out to
                    // the method's final step.
                    switch (state % 3u)
                    {
                        case 0:
                            break;
                        case 1:
                            goto L2;
                        case 2:
                            goto L3;
                    }

                    // The slot is fetched before the loop that may read it, so any value loaded
                    // there comes from this pass's slotIndex.
                    PEAA23A2 slot = KB89A51C.HD0F6727(slotIndex);
                    L1: ;

                    while (true)
                    {
                        // junk depends only on state here, so passes with the same state recompute
                        // the same value.
                        junk = (byte)(sbyte)(562809600 - (-1802161904 << state));

                        do
                        {
                            // The read into loaded happens only when this unsigned comparison of
                            // junk and state holds; otherwise loaded keeps its earlier value.
                            if ((uint)(junk << (int)(state / (uint)(sbyte)state) + state) <= (uint)(junk % -1223647701))
                            {
                                loaded = slot.J12218AC();
                            }

                            noise = (byte)(state - 1694536858 - (-822080195 >>> junk));

                            // A zero quotient jumps back to L1, which recomputes junk from the
                            // unchanged state.
                            if ((uint)(150 ^ (junk | -308820446)) / ((uint)junk / (uint)state | 1563654427u) == 0u)
                            {
                                goto L1;
                            }

                            noise = (byte)((uint)(junk < junk - (junk | noise) ? 1 : 0) - state % 1090526519u);
                        } while ((144 > state ? 1 : 0) / (-1239915993 / (noise << noise)) != 0);

                        break;
                    }

                    // shiftJunk keeps junk's low byte as a signed value; L2 later uses it as a
                    // shift count.
                    shiftJunk = (sbyte)junk;
                    // The new state's remainder mod 3 picks the next branch when continue
                    // re-enters the switch.
                    state = (byte)(1678435840u / (uint)(1234098607 + (state & noise)) - 4294967257u);
                    continue;

                    L2: ;
                    // L2 recomputes both operands: left from a fresh AE0693AA result and right
                    // from loaded, each complemented as on the outer path.
                    state = (byte)(4044630276u % ((uint)~(noise | state) % (uint)~junk) - 4044630264u);
                    PEAA23A2 current = loaded;
                    left = ~KB89A51C.AE0693AA().IBBB3532();
                    right = ~current.IBBB3532();
                    // state is reset from noise alone, so the next test depends only on noise and
                    // shiftJunk.
                    state = (byte)(0 | noise);

                    // junk * 0 is zero, so the test reduces to state << shiftJunk. Zero sends
                    // control back to L0, where both operands are fetched again; any other value
                    // continues.
                    if (state << shiftJunk << junk * 0 == 0)
                    {
                        goto L0;
                    }

                    state = (byte)(1871565876 / (int)(1404075793u / state) >> (48175858 < junk ? 1 : 0) ^ 358);
                }
            }
        }

        // Reached only through case 2 of the switch.
        L3: ;
        state = (byte)((noise | 1611291520) ^ 1611291392);
        // Both operands are complements, so left & right equals ~(a | b) for the underlying
        // values; for example, 6 and 3 give ~7 = -8.
        KB89A51C.H80E5739(new BF3E65B1(left & right));
    }

    /// <summary>
    /// CC10518D runs a state machine on a short state, and each goto L0 re-enters a ten-way switch
    /// on (uint)state % 10. Its labels look up a slot by index, read it with J12218AC, and build
    /// D6292AA6 from I6BBFA37(operand). They also wrap a slot's O49ED917 result together with this
    /// in E189C284, and hand slots to HCA004A9. The method returns at L22, reached either through
    /// the jump after the L6 read or by falling through after the last HCA004A9 call.
    /// </summary>
    private void CC10518D()
    {
        sbyte signedJunk = default;
        ushort mix = default;
        short slotIndex = default, shiftSource = default;
        uint noise = default;
        // slot, wrapper and value carry objects between labels, so a block may use what an earlier
        // block stored; each starts as default.
        PEAA23A2 slot = default, wrapper = default, value = default;
        short state;
        // operand is replaced by later NF36CCA6 calls at L7 and L15, so each D6292AA6 built
        // afterwards uses the latest one.
        int operand = AD004B06.NF36CCA6();
        // state is nonzero, so the jump to L10 is not taken on entry.
        state = -26567;
        if (state == 0)
        {
            goto L10;
        }

        // -26567 / 419558033 truncates to 0, the shifted and multiplied terms stay 0, and
        // subtracting -22950 leaves state = 22950, which is 0 mod 10.
        state = (short)((state / 419558033 >> state - 1661344425) * state - -22950);
        L0: ;

        // Each case number maps to one label, and case 0 falls into the block right after the
        // switch.
        switch ((uint)state % 10u)
        {
            case 0:
                break;
            case 1:
                goto L1;
            case 2:
                goto L2;
            case 3:
                goto L5;
            case 4:
                goto L7;
            case 5:
                goto L9;
            case 6:
                goto L11;
            case 7:
                goto L14;
            case 8:
                goto L17;
            case 9:
                goto L20;
        }

        // From 22950 this gives 22950 - 49517 = -26567.
        state = (short)(-1781867684 + (state + 0) - -1781818167);
        // The first value handed to H80E5739 is built from the operand read on entry.
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
        // state % state is 0 for any nonzero state, so this shifts by 0 and leaves -26567.
        state >>= state % state >>> state;
        // -26567 + 42978 = 16411, and 16411 % 10 = 1, so the next dispatch goes to L1.
        state = (short)(state + -578723669 - -578766647);
        goto L0;

        L1: ;
        // With 16411, the nested XORs cancel to -2096008940, whose low five bits (20) shift
        // 205520896 down to 196. The second shift count is 1 >>> 27 = 0, and 196 ^ -26371 gives
        // -26567 again.
        state = (short)(205520896 >>> (state ^ (state ^ -2096008940)) << ((429429400u > (uint)state ? 1 : 0) % state >>> state) ^ -26371);
        slotIndex = AD004B06.F31E7C28();
        // state & -state isolates the lowest set bit, which is 1 for odd -26567, and the odd
        // middle term keeps it, so mix becomes (ushort)~1 = 65534.
        mix = (ushort)~(state & state - -1088241004 & -state);
        if ((1438277414 ^ mix) * mix / ~state == 0)
        {
            goto L4;
        }

        state = (short)(12712 ^ (state > (int)((uint)(state % state) % (uint)(mix & -1391571949)) ? 1 : 0) / mix);
        goto L0;

        L2: ;
        state = (short)(2274246193u % ~(3082235906u % mix) / 1661800868u ^ 4294940728u);
        L3: ;
        // L3 looks the slot up again for the current slotIndex, and the L19 block can jump back
        // here to repeat the lookup.
        slot = KB89A51C.HD0F6727(slotIndex);
        if ((mix / (uint)(419435532 / state << 8) ^ 302002436u) == 0u)
        {
            goto L15;
        }

        L4: ;
        state = (short)~(mix / (uint)~((int)((uint)state % 3407556770u) / -1910439003));

        if ((uint)(state * -368737353) >= (uint)(((mix >>> 26) - 8941492 | -1305203304) * ((1714234118 == (mix & -199240935) ? 1 : 0) < mix ? 1 : 0)))
        {
            goto L13;
        }

        state = (short)(8 - ((mix | state) + state) - -4133);
        goto L0;

        L5: ;
        state = (short)((mix + state << 19 >> (state * mix == -1667301441 ? 1 : 0)) + 2123890687);
        L6: ;
        // value is the J12218AC reading of whatever slot holds here; L14 later moves it into slot
        // before calling HCA004A9.
        value = slot.J12218AC();
        noise = (uint)(state >>> state >> state * mix);
        if ((state ^ state) + -516027725 >= (int)(1806019980u * noise))
        {
            // Jumping here reaches L22, the method's end.
            goto L22;
        }

        state = (short)((92280215 & mix) - -13468);
        goto L0;

        L7: ;
        state = (short)(((uint)state / 2324418069u << (int)(noise % (uint)~(mix ^ mix))) - 1u);
        // Re-reading operand means the D6292AA6 values built at L9 and L17 use this newer one.
        operand = AD004B06.NF36CCA6();
        L8: ;

        if ((2763382199u & noise - noise) << mix + state != 0u)
        {
            goto L16;
        }

        noise = 900664116u << (155u == (2352917166u ^ noise) ? 1 : 0) ^ (uint)state;
        goto L0;

        L9: ;
        // created reaches slot by the plain assignment below unless a jump is taken. The jump to
        // L18 stores it there instead, while the jump to L8 leaves slot unchanged.
        PEAA23A2 created = new D6292AA6(I6BBFA37(operand));

        if ((uint)(-(int)((uint)(-208395370 / ((int)noise % -1138535634)) % (uint)(mix | ((uint)state < 226513437u ? 1 : 0)))) > (uint)((-543593686 >>> (state & state)) - (int)noise))
        {
            goto L18;
        }

        if (~((uint)((state - state) * -733019828) % (uint)(-1606842569 & state)) <= (uint)((int)(1678015805u / (uint)~~state) / (int)((uint)state / (uint)~((int)noise % 1839021969))))
        {
            goto L8;
        }

        slot = created;
        mix = (ushort)(-((state & 436305570) * (int)noise) ^ -688131);

        if ((~state | (int)((uint)((uint)(1025429434 % mix) > 1116178974u ? 1 : 0) / 3190674864u)) != 0)
        {
            goto L21;
        }

        L10: ;
        state = (short)(mix / (1940145213 - (mix + 1119663909)) * ((mix + (noise < noise ? 1 : 0)) * state));
        state = (short)(mix / ~((ushort)(noise / 547741827u) >>> (int)noise / ~state));
        state = (short)((2097842311 & state) - 2097825609);
        goto L0;

        L11: ;
        state = (short)((-((1512978722 ^ state) / mix) >>> ((int)(noise | 2151886561u) < mix ? 1 : 0)) - 2147468925);
        // The wrapper pairs the slot's O49ED917 result with this instance and is consumed at L14
        // or L21.
        wrapper = new E189C284(slot.O49ED917(), this);
        L12: ;

        if ((mix & (4215698392u & (noise & 1209165842u) - 3608955663u)) == (2684811406u % (uint)(-1136571183 >>> (int)noise) ^ noise))
        {
            goto L6;
        }

        L13: ;

        if (1503451791 >> (int)noise == 0)
        {
            goto L8;
        }

        state = (short)(-72352566 + (mix | 72353893));
        goto L0;

        L14: ;
        state = (short)((uint)(-(372630795 ^ state)) % (uint)state >> 23 ^ 4294946185u);
        // slot is overwritten with value, so HCA004A9 receives the J12218AC reading from L6 rather
        // than the slot object.
        PEAA23A2 target = wrapper;
        slot = value;
        target.HCA004A9(slot);
        L15: ;
        operand = AD004B06.NF36CCA6();
        L16: ;
        // noise is recomputed from mix alone, so the following tests use a fresh mix-derived
        // value.
        noise = 3163382167u * mix;

        if (-(mix * -988245321) << 16 < ~(byte)(state - (int)noise / mix))
        {
            goto L19;
        }

        if (-768003679 + ((uint)((state & (int)noise) % 704747732) > noise ? 1 : 0) == 0)
        {
            goto L10;
        }

        state = (short)((((1233758080u > noise ? 1 : 0) >>> mix) / 1588109962 ^ -(int)(2172682368u / (uint)((int)noise >> (int)noise))) + 828);
        goto L0;

        L17: ;
        state = (short)(((-617199977 >>> state & 565232395) << (623925820 ^ state) - 1427512345) + -22263);
        // created is rebuilt from the current operand, and L18 moves it into slot.
        created = new D6292AA6(I6BBFA37(operand));
        mix = (ushort)((uint)(mix << 12) / 3525117952u << (3574771969u < (uint)(186827657 % (mix * state)) ? 1 : 0));
        noise = (uint)((sbyte)((mix >> (int)noise) % (int)~(mix % (uint)~mix)) * -298624728);
        if ((-332866815 & mix) != 0)
        {
            goto L12;
        }

        L18: ;
        // Reached either by the jump in L9 or by falling through from L17; in both cases slot
        // takes the newest created.
        slot = created;
        shiftSource = (short)((-1535184800 % ~(mix - mix) & 1178275226) + (126426528 + -state * mix));
        L19: ;
        signedJunk = (sbyte)(1134385154 * state);

        if (-679407583 - (1764889362 & mix) >>> (shiftSource ^ (int)(8u / (uint)state)) == 0)
        {
            goto L13;
        }

        if ((uint)((-942110346 >> (int)noise / -575691727) / ~(ushort)(noise | noise)) < (uint)(851443712 - (short)((uint)(-1968697212 > (int)noise ? 1 : 0) / 4028358431u)))
        {
            goto L3;
        }

        state = (short)(1434364388u ^ noise - 2860602539u);
        goto L0;

        L20: ;
        // mix >> 0 is mix, so shiftSource >> mix sets the shift applied to state.
        state = (short)(state << (shiftSource >> (mix >> 0)) ^ -20680);
        wrapper = new E189C284(slot.O49ED917(), this);
        L21: ;
        // signedJunk is widened to uint, so a negative value sets the high bits before the
        // multiply.
        noise = ((uint)mix >> 11 | (uint)signedJunk) * 2777817147u ^ mix;
        PEAA23A2 outer = wrapper;
        // slot here comes from a fresh AE0693AA call, and the wrapper receives it through HCA004A9
        // just before the method ends.
        slot = KB89A51C.AE0693AA();
        outer.HCA004A9(slot);
        L22: ;
    }

    /// <summary>
    /// O7373E2E reads operands with AD004B06.B60820A5 and passes D6292AA6 values built through
    /// I6BBFA37 to H80E5739. It ends by calling HCA004A9 on an E189C284 wrapper, passing a BF3E65B1
    /// built from an operand. An int state chooses among four blocks through state % 4. Case 3 is
    /// the only way out of the loops, and goto L0 restarts from the first H80E5739 call.
    /// </summary>
    private void O7373E2E()
    {
        PEAA23A2 source = default, created = default, wrapper = default, boxed = default;
        int state;
        // The first operand is used in the outer loop's first call before any later read replaces
        // it.
        int operand = AD004B06.B60820A5();
        L0: ;

        while (true)
        {
            // Each restart through L0 passes another D6292AA6 built from the current operand.
            KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
            // Resetting to 0 makes each restart run the case-0 block first.
            state = 0;

            while (true)
            {
                switch ((uint)state % 4u)
                {
                    case 0:
                        break;
                    case 1:
                        goto L3;
                    case 2:
                        goto L4;
                    case 3:
                        goto L6;
                }

                operand = AD004B06.B60820A5();
                // Both masks are ANDed with 0, so state stays 0 on this path.
                state = (-1550504811 & state) - (681589150 & state);
                L1: ;

                // With state 0 the left side is -1. On the right, 825536821u / 4294967295u and
                // then 3356483236u / 4294967295u both give 0, so the test fails and control
                // reaches L2.
                if (~state == (int)(3356483236u / ~(825536821u / (uint)~(state >> 17))))
                {
                    goto L0;
                }

                L2: ;
                // boxed captures the operand at this point and is the value given to HCA004A9 at
                // L6.
                boxed = new BF3E65B1(operand);
                state = ~state;
                // From 0, ~0 is -1 and its square is 1, so the remainder term is 0 and state =
                // 852256894 ^ -145309373. Their low two bits are 10 and 11, so state % 4 is 1 and
                // the next dispatch goes to L3.
                state = 852256894 + -(-1197679858 % (state * state)) ^ -145309373;
                continue;

                L3: ;
                state = -(state >>> state) ^ 5;
                operand = AD004B06.B60820A5();
                state = (697343620u < (uint)state ? 1 : 0) >> -1885118967 % (-1825479777 | state) / state;

                if ((uint)(state & state / 79782815) / (uint)(sbyte)((state | state) & state) == 0u)
                {
                }

                // created is built from the operand read just above, and it is copied into source
                // only at L4.
                created = new D6292AA6(I6BBFA37(operand));
                state = (short)state;

                if ((879092647 | state) == 0)
                {
                    goto L5;
                }

                if ((int)~((uint)state / (uint)~state) >> 29 >= (int)((uint)state / (uint)~((state - state) * state)) >> ((state > 2140885556 ? 1 : 0) >>> state))
                {
                    goto L0;
                }

                state = -37823457 + ((state | state) & -250848459) ^ state;

                if ((-432029184 | ~state % 36042768 * -1018814768) == 0)
                {
                    goto L1;
                }

                state = 120381977 + ((2921080612u ^ 34216194u / (uint)state) % 2408646313u > (uint)(-250150991 >>> (state >> 25 ^ state)) ? 1 : 0);
                continue;

                L4: ;
                state = (state & 1606133564 & 194 & 276910998) - 37823455;
                // source becomes created, and L5 reads O49ED917 from it.
                source = created;
                state = (int)(0u / (uint)state);
                L5: ;
                // When entered by the jump to L5, source still holds what an earlier L4 pass
                // stored.
                wrapper = new E189C284(source.O49ED917(), this);
                state = (int)((uint)(2025178022 % ~state ^ -1566250575) % (uint)~state);
                state = (int)((uint)state / 1350698139u);

                // ~(state - 1) is zero only when state is 0, and that case loops back to L2 to
                // rebuild boxed.
                if (~(state - 1) == 0)
                {
                    goto L2;
                }

                state = (state - state ^ -374933453) + 663386368;
            }
        }

        L6: ;
        state = ((sbyte)state >> state << (state >> 31) | 152) - 150;
        // wrapper and boxed come from the most recent L5 and L2 runs, so the call pairs the latest
        // wrapper with the latest boxed operand.
        PEAA23A2 target = wrapper;
        source = boxed;
        target.HCA004A9(source);
    }

    /// <summary>
    /// LA2DADA2 is an 18-way state machine on (uint)state % 18. Its blocks look up slots with
    /// KB89A51C.HD0F6727, read them with J12218AC, and store one back with L89DBB34. They also wrap
    /// a slot's O49ED917 result together with an inner value in G22973B1, and pass values to
    /// H80E5739. The method ends at L30 through case 17, or at L31 through the jump in L4.
    /// </summary>
    private void LA2DADA2()
    {
        short slotIndex = default, mix = default;
        PEAA23A2 slot = default;
        byte smallValue = default;
        int operand = default;
        sbyte noise = default;
        PEAA23A2 inner = default, loaded = default, fetched = default, wrapper = default;
        short state = 8999;
        // From 8999, 8999 & 386364570 is 8194 and (sbyte)8999 is 39. The shift count 70 masks to
        // 6, so 8155 << 6 = 521920, and state becomes 30222, which is 0 mod 18.
        state = (short)(-491698 + ((state & 386364570) - (sbyte)state << ((state & state) >>> state)));

        while (true)
        {
            switch ((uint)state % 18u)
            {
                case 0:
                    break;
                case 1:
                    goto L1;
                case 2:
                    goto L2;
                case 3:
                    goto L5;
                case 4:
                    goto L6;
                case 5:
                    goto L7;
                case 6:
                    goto L9;
                case 7:
                    goto L11;
                case 8:
                    goto L12;
                case 9:
                    goto L14;
                case 10:
                    goto L15;
                case 11:
                    goto L17;
                case 12:
                    goto L19;
                case 13:
                    goto L24;
                case 14:
                    goto L25;
                case 15:
                    goto L26;
                case 16:
                    goto L28;
                case 17:
                    goto L30;
            }

            // With 30222, 30222 / 1907819964 is 0 and 30222 >>> 14 is 1, so state returns to 8999.
            state = (short)(2033543858 - state / 1907819964 + -((state & state) >>> (byte)state) - 2033534858);
            KB89A51C.AE0693AA();
            // With state 8999 the divisor chain becomes -76019288 >> 0, both remainders leave
            // 8999, and mix = 8999.
            mix = (short)(state % -935222926 % (-76019288 >> (state > 557206956 ? 1 : 0) % ~(state - state)));

            L0: ;
            // 1143700903 - 8999 has low byte 128, so on this path noise = -128 and slotIndex
            // becomes 3.
            noise = (sbyte)(1143700903 - state);
            slotIndex = (short)(noise - -131);

            if ((uint)(((state > mix ? 1 : 0) < -1104607972 >> noise ? 1 : 0) & state) > (uint)(mix - 1820520197 > mix - (825174022 >>> state) ? 1 : 0))
            {
                goto L4;
            }

            state = (short)(29346 + (noise >>> (-945799531 - noise << noise)));
            continue;

            L1: ;
            state = (short)((uint)(noise & noise) % (uint)(state + (-309342532 - mix)) + 3985656285u);
            // slot is looked up with whichever slotIndex assignment ran last: in L0, L4, L7 or
            // L13.
            slot = KB89A51C.HD0F6727(slotIndex);
            mix = (short)((byte)((int)(3012983938u / (uint)noise) | state) < 4294941623u ? 1 : 0);
            state = (short)(-1892462566 - ~(0 - noise) - -1892473869);
            continue;

            L2: ;
            state = (short)((ushort)(noise / -967574416 / (-693297659 * -mix)) ^ 8999);

            do
            {
                // Each pass of the do-while hands the slot's J12218AC result to H80E5739, so the
                // loop condition decides how many times it is passed.
                KB89A51C.H80E5739(slot.J12218AC());
                state = (short)(3200115647u ^ (uint)(1770763042 * mix) / 2049672331u - 0u);
            } while ((556717989u / (uint)(mix << mix) >> state) - 857409u == 0u);

            state = (short)(noise + 167);
            // Shifting by 26 clears the low 16 bits, so after the short cast state is 0 for any
            // noise.
            state = (short)(-(state << 26));
            // With state 0, -886492635 is ~886492634, so the XOR gives -1 and smallValue is 255.
            smallValue = (byte)(-886492635 ^ state - -886492634);

            L3: ;
            // After the smallValue assignment above, (sbyte)255 is -1; when entered by the jump
            // from L16, smallValue keeps its last value.
            KB89A51C.H80E5739(new IB9D9A21((sbyte)smallValue));

            L4: ;
            state = (short)(-1073208299 - (noise * -1123039053 - (mix << 21)) - mix);

            if ((1463382792 ^ (int)(2032060048u ^ (uint)mix / 1889985710u) >> mix) == 0)
            {
                goto L31;
            }

            // The comparison gives 0 or 1, and >>> 22 makes it 0, so slotIndex is 65535 cast to
            // short, which is -1.
            slotIndex = (short)(((966297772 < state ? 1 : 0) >>> 22) - -65535);
            state = (short)((uint)(-1 - noise) < (uint)(state % noise ^ -333325257) ? 1 : 0);

            if ((uint)(1897734669 | (mix < 154900923 ? 1 : 0) + 807837629) <= (uint)(~state * -262242214 ^ (int)(1764048789u / (1624718569u % (uint)(-1809500489 >>> mix)))))
            {
                goto L16;
            }

            state = (short)(noise * -108875381 - 1051121893);
            continue;

            L5: ;
            state = (short)((uint)(mix + (1589249714 << state)) / 3305604994u - uint.MaxValue);
            slot = KB89A51C.HD0F6727(slotIndex);
            state = (short)((int)(((uint)mix % (uint)noise >> (mix >>> 6)) * ((uint)noise / (uint)(-1743671879 << state))) > noise << (-511326835 >>> (mix ^ 195515804)) ? 1 : 0);

            if ((uint)(mix * mix ^ noise) < (uint)((state >> mix) * (-1842602444 & -1903919076 / mix)))
            {
                goto L13;
            }

            mix = (short)((int)((uint)(noise + 1286020650) / (uint)(state << mix)) / -(int)((uint)noise / (uint)noise) % (noise / state));
            state = (short)((1454104477 >> (~(mix * 1688213411) ^ 1385606049)) + 26266);
            continue;

            L6: ;
            state = (short)(-92 + (-35 - noise));
            // loaded comes from the current slot and is moved into slot at L10.
            loaded = slot.J12218AC();

            if ((uint)(mix & 896831316) <= (uint)((-802157144 ^ ~mix) & (1730193563u > (uint)(noise | mix) ? 1 : 0) << state))
            {
                goto L22;
            }

            state = (short)((-879984245 >> (-603924813 | noise)) + 13330);
            continue;

            L7: ;
            state = (short)((int)((uint)mix % (uint)mix) * (-193842755 ^ (-541599969 ^ mix)) + 1);
            slotIndex = AD004B06.IA839A2A();

            L8: ;
            state = (short)(((-399356742 & noise) >>> (713759665 << noise * noise)) / 6);

            if (~noise == 0)
            {
                goto L29;
            }

            noise = (sbyte)(103 + state);

            if (-(-475878637 * state) > mix * 1404720009)
            {
                goto L21;
            }

            noise = (sbyte)(noise | (int)(1397385u % (uint)(1935002968 % state)));

            if ((int)((uint)mix / 4273993151u) >> 1345272890 % (~state + -1157269984) == 0)
            {
                goto L18;
            }

            state = (short)(41970730 ^ 1343081770 >> noise << (int)(1646214196u % (uint)(state / mix)));
            continue;

            L9: ;
            state = (short)((-980952168 | state) ^ -980947741);

            L10: ;
            // slot takes loaded, so later L89DBB34 and O49ED917 calls use that value.
            slot = loaded;
            state = (short)~(411168675 >>> noise);
            state = (short)(~(1597087034 | mix | 25893139) >> mix / -24911564 % (noise ^ mix) + 741278261 ^ 20653);
            continue;

            L11: ;
            state = (short)(4294967283u + (uint)(noise & mix & (int)((uint)state / (uint)mix % (uint)~mix)) % 2268829340u);
            // Stores slot under slotIndex, both left by earlier blocks.
            KB89A51C.L89DBB34(slotIndex, slot);

            if (((uint)(noise - (state & mix)) > (uint)(-mix) ? 1 : 0) == ((short)((uint)(mix >>> state) / 4155428197u) ^ -mix))
            {
                goto L23;
            }

            state = (short)(noise % 1175056818 - -6927);
            continue;

            L12: ;
            state = (short)((noise | mix) % (state * -890606232) ^ 8);

            L13: ;
            slotIndex = AD004B06.IA839A2A();

            if (noise >> -1248 + state >> (-493951459 >> mix) > (noise == 286988408 ? 1 : 0))
            {
                goto L29;
            }

            continue;

            L14: ;
            // fetched becomes the slot's J12218AC value unless the first jump to L27 skips the
            // read.
            slot = KB89A51C.HD0F6727(slotIndex);
            mix = (short)(~(-2110173265 >> state) ^ noise >> (noise ^ mix) | mix);

            if (~((uint)state > 1989550385u ? 1 : 0) <= 52201 * (mix & 497249085))
            {
                goto L27;
            }

            fetched = slot.J12218AC();
            // For nonzero noise, the AND with noise % noise is 0, so mix becomes 63.
            mix = (short)(63 - (state & noise % noise));

            if (noise == 0)
            {
                goto L27;
            }

            state = (short)((3675278 ^ mix) * mix >> -1362634753 / (631504673 << (mix | -1448441570)) ^ 231540651);
            continue;

            L15: ;
            state = (short)((state << state & (-1533395448 ^ state)) + -525);
            // operand is read here and in L26, and L17 builds loaded from it.
            operand = AD004B06.H789B4B9();
            mix = (short)(((-90301821 % state | (-771103848 | noise)) << (int)((uint)(2131517605 * noise) / (uint)state)) - (int)((uint)mix % 3394996421u % (uint)mix));

            L16: ;
            mix = (short)(-502308595 & mix);

            if ((int)(2986400315u / (uint)noise & 103531505u & 330605359u) >= (int)(3184295279u & 4112264971u * ((uint)mix % (uint)~(noise - noise))))
            {
                goto L3;
            }

            state = (short)((~state << state | noise) - -7974);
            continue;

            L17: ;
            state = (short)(~(-357248251 + (1199763728 % mix - -state)) - 357216773);
            // loaded is a D6292AA6 built from the current operand, and it replaces slot unless the
            // jump to L0 comes first.
            loaded = new D6292AA6(I6BBFA37(operand));
            noise = (sbyte)(1920727721 / state);
            state = (short)(-91 << (1891217719 >> state << (62328474 ^ state)) << mix);

            if (mix * (mix - (mix >>> noise % -1098345813)) < (noise | -46656975))
            {
                goto L0;
            }

            slot = loaded;
            // mix takes only a byte, so it is 0 to 255.
            mix = (byte)(-21140433 + state);

            L18: ;

            if (((-470983044 == 304977945 + mix ? 1 : 0) / state | 625964491) == 0)
            {
                goto L27;
            }

            noise = (sbyte)(state >>> mix - (int)((uint)state / (uint)state) >>> (int)((uint)~state / 274964563u));

            if ((uint)((ushort)(state % noise) + ((1924638992 * state & (-939075159 | mix)) >>> (noise << mix))) < (uint)((uint)(noise ^ mix) > (uint)~state ? 1 : 0) * ((uint)noise % (uint)mix))
            {
                goto L13;
            }

            state = (short)(-30515804 - mix - -30531991);
            continue;

            L19: ;
            state = (short)(-2029367777 % noise - 24575);
            // inner takes fetched from L14, and L21 pairs it with the slot's O49ED917 result.
            inner = fetched;

            L20: ;
            noise = (sbyte)(1402966458 * state);

            L21: ;
            // G22973B1 is built from the current slot and inner, and L24 later calls HCA004A9 on
            // it.
            wrapper = new G22973B1(slot.O49ED917(), inner);

            L22: ;
            L23: ;

            if ((uint)~(state + (byte)mix) < (uint)mix)
            {
                goto L8;
            }

            if ((state ^ 1658237907) == 0)
            {
                goto L27;
            }

            state = (short)(25832 + (ushort)mix);
            continue;

            L24: ;
            state = (short)(((2759943738u > (uint)(908824371 > mix ? 1 : 0) ? 1 : 0) >>> ((byte)state | -1912009944)) + (-281560390 < state ? 1 : 0) - 24577);
            PEAA23A2 target = wrapper;
            // The argument comes straight from AE0693AA rather than from slot.
            inner = KB89A51C.AE0693AA();
            target.HCA004A9(inner);
            noise = (sbyte)(short)(-(-state < state * noise ? 1 : 0));

            if ((uint)(39 >>> 203204785 / ~noise) > (uint)(mix >> 25 << -mix))
            {
                goto L0;
            }

            state = (short)((-876619742 >>> state) - -876626434);
            continue;

            L25: ;
            state = (short)(~noise - 24575);
            KB89A51C.AE0693AA();

            if (-state == (state | (int)(3851739795u / (uint)mix)) * ~mix + -953615719)
            {
                goto L20;
            }

            state = (short)((uint)state / ((uint)state % 1966079163u) - 4294935378u);
            continue;

            L26: ;
            state = (short)(-328342488 ^ (mix ^ 328352775));
            operand = AD004B06.H789B4B9();

            L27: ;

            if (-980469348 - 513813122 * mix - (647530043 >> noise >> ((uint)~mix < (uint)(1419023127 / mix) ? 1 : 0)) == 0)
            {
                goto L10;
            }

            mix = (short)((-58519 | ~state) >> ~(607549707 >> noise));
            continue;

            L28: ;
            new BF3E65B1(operand);
            mix = (short)(noise - (187428772 == noise - mix ? 1 : 0) * 822083584);
            noise = (sbyte)((state - state) % ~mix / ~((int)((uint)mix / 1057001397u) | noise + noise));

            L29: ;

            if (-(1857399089 / ~noise) == 0)
            {
                goto L27;
            }

            if ((int)((uint)mix / 1631413669u) * (((int)((uint)mix % (uint)state) & mix) / ~mix) >= state - -528295719)
            {
                goto L18;
            }

            state = (short)((uint)(-(mix >> mix)) % 4288620465u + 13751u);
        }

        L30: ;
        // Reached through case 17; the jump from L4 enters L31 directly and skips this line.
        state = (short)(1572080829 >>> state ^ -24389);
        L31: ;
    }

    /// <summary>
    /// A28606A2 is a 13-way state machine on state % 13 over a ushort state. Its blocks take
    /// current from AE0693AA, from a slot, or from created, and pass AC13D431 results and D6292AA6
    /// values to H80E5739. They also read slots with J12218AC and wrap a slot's O49ED917 result
    /// together with inner in G22973B1. Case 12 leads to L24, the only exit.
    /// </summary>
    private void A28606A2()
    {
        uint noise = default;
        PEAA23A2 current = default;
        short slotIndex = default;
        int operand = default;
        PEAA23A2 inner = default, created = default, fetched = default, wrapper = default;
        ushort state = 15909;
        // The AND binds before the XOR, so 1037830169 & 15909 is 2049, 2049 ^ 57091 is 55042, and
        // 55042 % 13 = 0.
        state = (ushort)(1037830169 & state ^ 57091);

        while (true)
        {
            switch (state % 13u)
            {
                case 0:
                    break;
                case 1:
                    goto L1;
                case 2:
                    goto L3;
                case 3:
                    goto L4;
                case 4:
                    goto L8;
                case 5:
                    goto L10;
                case 6:
                    goto L14;
                case 7:
                    goto L16;
                case 8:
                    goto L18;
                case 9:
                    goto L19;
                case 10:
                    goto L21;
                case 11:
                    goto L22;
                case 12:
                    goto L24;
            }

            // (55042 | 8) - 39141 = 15909.
            state = (ushort)((state | 8) - 39141);
            L0: ;
            current = KB89A51C.AE0693AA();
            // With 15909, the AND with -754566385 gives 14853, both remainders leave their left
            // side, and 14853 * 15909 = 236296377, whose low 16 bits are 39097.
            state = (ushort)((state & -754566385) % -1430573048 * (int)(state % 3752244922u));
            // -39097 masks to a shift of 7, the unsigned shift gives 21243386, and adding
            // -21213251 leaves 30135, which is 1 mod 13, so the next dispatch reaches L1.
            state = (ushort)(((-1575813878 ^ (state > state ? 1 : 0)) >>> -state) + -21213251);
            continue;

            L1: ;
            // The comparison supplies only 0 or 1, so state becomes 39097 or 39096.
            state = (ushort)(39097 ^ (1808428542u < (uint)(1425071882 % state % (1891141139 << state)) ? 1 : 0));
            L2: ;
            // current holds whatever L0, L5 or L14 last stored, and its AC13D431 result is passed
            // on.
            KB89A51C.H80E5739(current.AC13D431());
            if (state < (uint)((state + -state | state >>> (state | 1015529510)) << (state / -284569285 >>> 1904882478 % state)))
            {
                goto L0;
            }

            state = (ushort)(((byte)state ^ 1007815947) - 1007771405);
            continue;

            L3: ;
            state = (ushort)((state >> state >> state >> (-(state >> state) << (state & 1569892530 % state))) - -39054);
            // slotIndex is used at L5 to look up current.
            slotIndex = AD004B06.FA8BB421();
            noise = ~((uint)state >> 1) << (state + -1970177913 & -868881259) * ((state | 1413144838) & state);
            state = (ushort)(36156u + (797435405u % (uint)(3683929239u * noise < 3716866577u ? 1 : 0) + 786704u / ~(state / 789976096u)));
            continue;

            L4: ;
            state = (ushort)(39098 + (state | ~((byte)state % (int)(2451309589u & noise))));
            L5: ;
            current = KB89A51C.HD0F6727(slotIndex);
            L6: ;
            if (state - 1078984704 >> (int)noise >>> ((int)noise % -770443483 >> (int)(state / 943425846u)) == 0)
            {
                goto L0;
            }

            if ((uint)((int)noise >> (int)noise << (int)noise) / uint.MaxValue << 238959890 / state >= state)
            {
                goto L17;
            }

            L7: ;
            fetched = current.J12218AC();
            // Keeps only the bits of noise that are set in 177.
            noise = 177u & noise;
            if ((int)noise == ~((int)noise / (int)noise - (int)(state ^ noise)) / -(int)(noise | 4294951451u))
            {
                goto L12;
            }

            state = (ushort)((-1908927703 & ((int)noise < state ? 1 : 0) >>> (int)noise / state) + (short)state ^ -16640);
            continue;

            L8: ;
            state = (ushort)(39097 + (short)(state >> state));
            operand = AD004B06.B60820A5();
            L9: ;
            // state becomes 0 or 1, so the uint subtraction below wraps noise to 4294967283 or
            // 4294967284.
            state = (ushort)(3701896485u == noise ? 1 : 0);
            noise = state - 13u;
            if ((((noise ^ noise) < (uint)(925162134 | state) ? 1 : 0) >>> 22) * state < ~(-1701040609 & (int)noise % (int)noise))
            {
                goto L11;
            }

            noise = (uint)(-(int)(3113445160u % (uint)~(state << 0)));
            if ((uint)((170681392 < (int)noise ? 1 : 0) % ~(state % -759241155 & (int)noise) / 146798632) > (uint)((int)(state / 3149856417u) + (-state >> (int)noise)))
            {
                goto L5;
            }

            state = (ushort)(59558 ^ (short)(-state));
            continue;

            L10: ;
            state = (ushort)(55 ^ (sbyte)((uint)(2014539303 % (int)(3641366207u % noise)) % state));
            L11: ;
            // created is built from the operand read at L8 or L21, and L14 copies it into current.
            created = new D6292AA6(I6BBFA37(operand));
            L12: ;
            if ((uint)~(-1911223255 >>> state >> 14) <= 2285380237u / (noise & 3893065267u) >> ((int)noise << 9))
            {
                goto L11;
            }

            L13: ;
            if ((1085272765 & 859345707 >> (int)noise) <= state / (-1372304887 << 1569548861 + state >> 1703422766 % ~state / (int)noise))
            {
                goto L2;
            }

            noise = (uint)((int)noise / ~state / -2120271592);
            if ((int)(654610704u | noise * (state / 226671387u) << -2071881972 - state) == (sbyte)noise * -1879048192)
            {
                goto L7;
            }

            state = (ushort)(state / (-2025448358 - (state ^ state)) - -41385);
            continue;

            L14: ;
            state = (ushort)((3708874152u > (uint)~(1057173033 << (int)noise) ? 1 : 0) / 988925952);
            current = created;
            L15: ;
            if ((uint)((-1975559015 >> (int)noise) / ~(short)(noise < state ? 1 : 0) | 1261237527) <= (uint)(-1197242988 == state ? 1 : 0))
            {
                goto L6;
            }

            if (-172540132 * ~-(int)noise == 0)
            {
                goto L13;
            }

            state = (ushort)(239767943 ^ state - -239795010);
            continue;

            L16: ;
            state = (ushort)(((int)(noise % 134276794u ^ 2376201916u) < 53973761 >> (int)((uint)(sbyte)noise % state) ? 1 : 0) + -1);
            // inner takes fetched from L7, and L18 wraps it.
            inner = fetched;
            L17: ;
            // Both steps leave noise 0: the comparison is false, and the divisor is ~0u because
            // 2004885787u / ~0u is 0.
            noise = state & 0u;
            noise = (uint)((int)noise > (int)noise ? 1 : 0) / ~(noise - 2004885787u / ~noise);
            state = (ushort)((-1459431140 | state) ^ -1459483903);
            continue;

            L18: ;
            state = (ushort)((-914172494 >> (428936970 << (sbyte)state)) - -914172494);
            // Wraps current's O49ED917 result together with inner; L20 then passes the wrapper's
            // AC13D431 result to H80E5739.
            wrapper = new G22973B1(current.O49ED917(), inner);
            if (370922023 - (noise > 2570300045u ? 1 : 0) == 0)
            {
                goto L20;
            }

            if ((1797637275 >>> (941820836 - state) % 2065427620) + 22 == 0)
            {
                goto L23;
            }

            state = (ushort)(140 - (state ^ -1971305330));
            state = (ushort)(-44861 ^ state / (int)~(3602644532u / (uint)~(481432606 * (noise == state ? 1 : 0))));
            continue;

            L19: ;
            state = (ushort)(((-796364903 < (int)noise ? 1 : 0) >> 30) + ((103121442 ^ state) / state > state ? 1 : 0) - -48125);
            L20: ;
            inner = wrapper;
            KB89A51C.H80E5739(inner.AC13D431());
            // noise takes the ushort state, so it is at most 65535.
            noise = state;
            if ((int)((uint)((int)noise / 1269948194) % 1474232915u - 636039258u + state) > (int)(noise + 3800322178u))
            {
                goto L15;
            }

            state = (ushort)(-(int)(789048101u | state % 3327464513u) + 789108793);
            continue;

            L21: ;
            state = (ushort)(((int)noise >> (1815655733 ^ (int)noise) * -1884888295) / (-652309237 | state * state) - -48126);
            operand = AD004B06.B60820A5();
            // This changes noise only when it equals uint.MaxValue, which becomes 0.
            noise %= uint.MaxValue;
            state = (ushort)(516657601u % (uint)(-619958640 << (int)(noise / noise)) / (uint)~((int)noise & state << (int)noise + -1551742697) ^ 9735u);
            continue;

            L22: ;
            state = (ushort)(192910973u + (state + (4016842888u ^ noise * state)));
            L23: ;
            // Each pass through L23 passes another D6292AA6 built from the current operand.
            KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
            if ((int)(1580664198u & noise) < -(state >>> 9) - (-2069559415 >>> (int)noise))
            {
                goto L9;
            }

            state = (ushort)((sbyte)((int)(18464u / state) % (byte)(sbyte)noise) - -61762);
        }

        L24: ;
        // Reached only through case 12.
        state = (ushort)((byte)(580814474 / (int)noise >> (1471827348 >> ((int)noise ^ -2046022738))) ^ 48126);
    }
}
