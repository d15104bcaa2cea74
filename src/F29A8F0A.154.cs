public partial class F29A8F0A
{
    /// <summary>
    /// Runs a loop over a switch on label: each case does one step and then either names its next
    /// case directly or recomputes state and goes to case 57, which picks the next case from state
    /// modulo 23. The arithmetic on state, mix and work mostly chooses branches, though it also
    /// feeds key in case 12 and seed in case 19. The steps that matter build PEAA23A2 values
    /// (LFA9FE92 from a byte, D6292AA6 from I6BBFA37 of an int, F02C610C from two parts), move them
    /// between locals and hand them to KB89A51C methods.
    /// </summary>
    private void H2BA44B6()
    {
        // Holds the last int returned by AD004B06.I0B3001D, which cases 56, 34 and 51 read. Cases
        // 3, 37 and 53 turn it into a D6292AA6 through I6BBFA37, so whichever of them runs wraps
        // the most recent read.
        int code = 0;
        // Scratch value used by the branch tests and the state updates; what it holds at any case
        // depends on which cases ran before that one.
        uint work = 0u;
        // These locals carry PEAA23A2 values from one case to a later one. Each case runs in its
        // own pass of the loop, so anything a later case reads has to live here rather than inside
        // the switch. For example, created is set in case 3 or 21 and read in case 5 (current =
        // created) or case 23 (node = created).
        F29A8F0A.PEAA23A2 current = default;
        F29A8F0A.PEAA23A2 node = default;
        short key = 0;
        F29A8F0A.PEAA23A2 created = default;
        F29A8F0A.PEAA23A2 built = default;
        F29A8F0A.PEAA23A2 wrapped = default;
        F29A8F0A.PEAA23A2 converted = default;
        F29A8F0A.PEAA23A2 resolved = default;
        F29A8F0A.PEAA23A2 source = default;
        int mix = 0;
        // Read once before the loop so that case 0 can wrap it in an LFA9FE92. Cases 19 and 50
        // overwrite it, and case 21 wraps whatever value it holds at that point.
        byte seed = AD004B06.K6333086();
        // Drives the dispatcher in case 57. As a ushort it keeps only the low 16 bits of each cast
        // result, so a computed 70000 is stored as 4464, and state % 23 is always a remainder from
        // 0 to 22.
        ushort state = 22664;
        // Label 0 is the entry step; outside the start, only case 41 sets label back to 0.
        int label = 0;

        // The loop has no exit condition; the method leaves it only through the return statements
        // in cases 43 and 54.
        while (true)
        {
            switch (label)
            {
                case 0:
                    // First step: wraps the seed read above. Case 6 later copies source into node,
                    // and case 27 copies it into current.
                    source = new F29A8F0A.LFA9FE92(seed);
                    // The operator >>> binds tighter than ^, so this is state ^ (1890006065 >>>
                    // state). For int operands C# uses only the low five bits of a shift count, so
                    // with the initial state 22664 the shift is by 8 (22664 & 31). The same
                    // masking applies to every shift in this method, which is why counts such as
                    // << -441524070 are legal.
                    mix = -56703716 % (851398969 + (state ^ 1890006065 >>> state));
                    state = (ushort)(mix * (mix / state) ^ 82081504);
                    label = 57;
                    break;
                case 57:
                    // Central dispatch: every case that does not name its successor comes here
                    // after changing state. Remainders 0 to 21 map to listed cases, and 22, the
                    // only remainder left, falls to the default 54, which returns. For example,
                    // state 46 gives remainder 0 and goes to case 56.
                    label = (state % 23u) switch
                    {
                        0u => 56,
                        1u => 2,
                        2u => 5,
                        3u => 9,
                        4u => 14,
                        5u => 16,
                        6u => 17,
                        7u => 18,
                        8u => 19,
                        9u => 20,
                        10u => 22,
                        11u => 26,
                        12u => 29,
                        13u => 30,
                        14u => 33,
                        15u => 36,
                        16u => 39,
                        17u => 42,
                        18u => 44,
                        19u => 48,
                        20u => 51,
                        21u => 52,
                        _ => 54
                    };
                    break;
                case 56:
                    state = (ushort)(1299740654 ^ (-(mix | 1384862086) | 1276653350));
                    // A do-while body runs at least once, so code is refreshed at least once here
                    // and keeps the value from the last pass. Each pass also shifts mix, and the
                    // arithmetic shift keeps the sign of the negative constant.
                    do
                    {
                        code = AD004B06.I0B3001D();
                        mix = -1215897703 >> mix;
                    } while ((uint)(1929660986 * (state + 1218744450 | 605559825) | -1156944140) > (uint)((445100682 ^ (-1921696158 | mix)) / (ushort)mix));
                    label = 1;
                    break;
                case 1:
                    // Casting through short sign-extends state before it is widened to uint. State
                    // 40000 becomes short -25536 and then work 4294941760, while a state below
                    // 32768 is copied unchanged.
                    work = (uint)(short)state;
                    if ((int)work + (mix ^ 916915769) >>> (int)((uint)(mix % mix) % 529908019u) << 14 < (int)((uint)(mix << 21) / 496654595u))
                    {
                        label = 13;
                        break;
                    }
                    state = (ushort)((-1976320884 / mix << 27) - 2147451493);
                    label = 57;
                    break;
                case 2:
                    state = (ushort)((state << (int)(1932935556u / work)) + -2035256);
                    label = 3;
                    break;
                case 3:
                    // Builds a D6292AA6 from the current code through I6BBFA37; case 5 later
                    // copies created into current.
                    created = new F29A8F0A.D6292AA6(I6BBFA37(code));
                    label = 4;
                    break;
                case 4:
                    // With unchecked arithmetic, -(-mix) equals mix for every int, including
                    // int.MinValue, so the mask leaves mix unchanged. The ushort cast then keeps
                    // its low 16 bits: mix -1 becomes 65535, so afterwards mix lies between 0 and
                    // 65535.
                    mix = (ushort)(mix & -(-mix));
                    // Shifting 0u by any count gives 0, so work is zero after this line whatever
                    // the shift expression yields. In the test below, state / ~work is then 0, and
                    // the remainder is taken by ~0, which is uint.MaxValue.
                    work = 0u << (-100197441 >>> (mix > state ? 1 : 0) >> 19);
                    if ((int)((uint)(-1053587314 * state) % ~(state / ~work)) + mix + -1995842417 == 0)
                    {
                        label = 34;
                        break;
                    }
                    state = (ushort)((byte)(646747194u / (uint)(mix - 2033337235)) - -39723);
                    label = 57;
                    break;
                case 5:
                    state = (ushort)(22665 ^ ((uint)((state ^ mix) >> 22 & -1887099129) < 3803202336u ? 1 : 0));
                    // Takes the value built in case 3 or 21 as the receiver whose O49ED917 result
                    // later feeds A681AA88 in case 10 or F02C610C in case 29.
                    current = created;
                    work = (uint)mix % state % ((work >> 21) / 6u | 3219746240u);
                    if (1695695106u % (uint)((state ^ 1300741788) - (state >> 13 ^ 1811939328)) == 0u)
                    {
                        label = 53;
                        break;
                    }
                    state = (ushort)(((int)(1647323555u % state) == (612425107 ^ mix) ? 1 : 0) >>> mix % 1310954146);
                    if (((ushort)(work & 3422959107u) | mix - (int)work) == 0)
                    {
                        label = 15;
                        break;
                    }
                    label = 6;
                    break;
                case 6:
                    // node now refers to the same object as source: either the LFA9FE92 from case
                    // 0 or the J12218AC result from case 19.
                    node = source;
                    label = 7;
                    break;
                case 7:
                    work = (uint)(2016846330 & mix);
                    label = 8;
                    break;
                case 8:
                    if ((int)(3701115067u % (uint)((-1432632692 - mix) % mix)) >= ((int)((work & work) >> 5) ^ state >> 31) >>> mix)
                    {
                        label = 37;
                        break;
                    }
                    state = (ushort)(work - 4294965197u);
                    label = 57;
                    break;
                case 9:
                    state = (ushort)(((1762313512 << (int)work * 339442955) - 1814617879) / state + 41653);
                    label = 10;
                    break;
                case 10:
                    // Needs both node and current from earlier cases. O49ED917 is called on
                    // current, and its result is cast to System.Type before A681AA88 runs on node.
                    // The result goes into built, which case 15 copies into current and case 31
                    // into node.
                    built = node.A681AA88((System.Type)current.O49ED917());
                    label = 11;
                    break;
                case 11:
                    if ((int)((uint)((int)work | state % (int)work) % (uint)~state) > ((mix >>> mix) - (state ^ -1758976088) << (int)(work * ((uint)mix / (uint)~state))) - mix)
                    {
                        label = 31;
                        break;
                    }
                    label = 12;
                    break;
                case 12:
                    if (-(1632355188 << (int)work + -2054997640) == 0)
                    {
                        label = 38;
                        break;
                    }
                    // Here & binds tighter than ^, so only the bits of mix that are set in
                    // 1243637689 are flipped into 26555 before the short cast keeps the low 16
                    // bits.
                    key = (short)(26555 ^ 1243637689 & mix);
                    if ((534852690u + state % (uint)~state & 1043086221u) == 0u)
                    {
                        label = 21;
                        break;
                    }
                    label = 13;
                    break;
                case 13:
                    if ((byte)((work & state) << (mix >> mix) << mix * state) >= (uint)(1387095730 % (672768681 >> mix << mix)))
                    {
                        label = 1;
                        break;
                    }
                    work = (uint)((int)(4038966797u % (byte)(3138726555u % (uint)~state)) % (mix + 606720563 ^ state));
                    state = (ushort)(((int)((2013378622u & (4255128336u & work)) - 1485942458u) >> -2129331965 / (int)work % mix) - -62127);
                    label = 57;
                    break;
                case 14:
                    state = (ushort)(-65531 + mix);
                    label = 15;
                    break;
                case 15:
                    // current takes built, so the next L89DBB34 in case 16 or O49ED917 call uses
                    // the value made by A681AA88 or F02C610C.
                    current = built;
                    work = (uint)((472239662 + state & -419421311) == (int)(work - state + 1476534162u) ? 1 : 0);
                    state = (ushort)((work / (uint)~state < 427466722u ? 1 : 0) + 17070);
                    label = 57;
                    break;
                case 16:
                    state = (ushort)(6685565 + ((sbyte)state % -1903619021 * -1584528866 | 1066986499));
                    // Passes key and current to KB89A51C.L89DBB34. key comes from the latest of
                    // cases 12, 17 and 45, and current from the latest of cases 5, 15, 27 and 40.
                    KB89A51C.L89DBB34(key, current);
                    if (840399367 % ~((int)work >> state) <= (state | -1610366083))
                    {
                        label = 11;
                        break;
                    }
                    state = (ushort)(((((int)work == 1110191018 - state ? 1 : 0) > (int)work ? 1 : 0) << mix) + 52400);
                    label = 57;
                    break;
                case 17:
                    state = (ushort)(65531 ^ (mix | 1712969398 % (int)~work));
                    // key is replaced by AD004B06.K42FE93E. The test below reaches case 25 only
                    // when mix is zero, since 0 - mix is zero only then.
                    key = AD004B06.K42FE93E();
                    if (0 - mix == 0)
                    {
                        label = 25;
                        break;
                    }
                    state = (ushort)(60632366 * mix - 454809576);
                    label = 57;
                    break;
                case 18:
                    state = (ushort)(state % (uint)(mix << state) + ((uint)mix / 85058448u | 658206236u) - 658224206u);
                    // node takes whatever KB89A51C.HD0F6727 returns for the current key, replacing
                    // any earlier value.
                    node = KB89A51C.HD0F6727(key);
                    mix = (int)((work << mix << 0) / ~(613048969u / ~work));
                    work = 66u + state;
                    if ((236999596 * ((int)(572292739u + work) | mix) & (sbyte)((uint)mix % (work >> (int)work))) > (1898582023 * (state % -2037311563) ^ 657457814 ^ (int)work))
                    {
                        label = 46;
                        break;
                    }
                    state = (ushort)(~(-1943870430 >>> (state ^ mix)) * (-1676312955 >>> (-(int)work >>> 16)));
                    if (~(byte)(state % work) == 0)
                    {
                        label = 28;
                        break;
                    }
                    state = (ushort)((int)work >> 14 ^ 24365);
                    label = 57;
                    break;
                case 19:
                    state = (ushort)((mix >>> (int)work >> 16) % ((int)work / (int)work ^ (int)(state / (uint)~mix)) - -7133);
                    // source becomes node's J12218AC result; case 27 copies it into current, and
                    // case 6 copies it back into node.
                    source = node.J12218AC();
                    state = (ushort)~(1458194 & mix);
                    if ((uint)(state ^ 1015536645) / 1309813535u - 2577183266u == 0u)
                    {
                        label = 27;
                        break;
                    }
                    work = (uint)(state % ~((int)work / -1649703803));
                    if ((state ^ 2492590516u + (work % 808790656u - 2316223512u)) == 0u)
                    {
                        label = 41;
                        break;
                    }
                    work = ((uint)(byte)state & (uint)state) >> ((int)work >>> (int)work & (int)work);
                    // seed is recomputed from mix and work here; it is the byte that case 21 wraps
                    // into a new LFA9FE92.
                    seed = (byte)(((uint)mix & work - 3669161022u) >> mix);
                    if (10068915 - (sbyte)state < ((uint)(43 % ~(mix / 1009451691)) < 4270928188u ? 1 : 0))
                    {
                        label = 8;
                        break;
                    }
                    if ((uint)(1358973457 % (int)work) < (uint)((int)work - (mix | (int)work)))
                    {
                        label = 6;
                        break;
                    }
                    if ((int)(work | 2777394339u) == (sbyte)state)
                    {
                        label = 10;
                        break;
                    }
                    state = (ushort)(25444u ^ (65381u ^ work));
                    label = 57;
                    break;
                case 20:
                    state = (ushort)((int)~((uint)(-1397756025 << mix) % work) + ((int)work ^ (int)work >> (int)work) - -65492);
                    label = 21;
                    break;
                case 21:
                    // Builds a fresh LFA9FE92 from seed into created, replacing any D6292AA6 left
                    // there by case 3.
                    created = new F29A8F0A.LFA9FE92(seed);
                    mix = -1829222450 % (int)(state / work) & (int)work & ((mix - (int)work) / state & state);
                    if (mix / 1496704796 >> 17 >> 20 >= (46535630 | mix))
                    {
                        label = 50;
                        break;
                    }
                    state = (ushort)((uint)mix / 2481624466u);
                    work = (uint)(-(int)((1815754509u << -441524070 - mix) + (uint)mix));
                    // A shift by 0 leaves state unchanged, so this only adds 38926 before the
                    // ushort cast keeps the low 16 bits.
                    state = (ushort)((state << 0) + 38926);
                    label = 57;
                    break;
                case 22:
                    state = (ushort)(~work ^ 872415231u);
                    label = 23;
                    break;
                case 23:
                    // node takes created, so a following A681AA88 or IBBB3532 call acts on the
                    // value from case 3 or 21.
                    node = created;
                    label = 24;
                    break;
                case 24:
                    state = (ushort)(work >> state);
                    label = 25;
                    break;
                case 25:
                    state = (ushort)((int)work / -175433327);
                    if ((int)(work * 3917792780u) - ((mix & mix) >>> (mix >> 10)) >= (int)work)
                    {
                        label = 43;
                        break;
                    }
                    work = 3711488815u << (1846323626 << -251207285 + mix / -736136819);
                    state = (ushort)(414431 ^ (mix ^ (int)work) >> (state < state ? 1 : 0) >>> 13);
                    label = 57;
                    break;
                case 26:
                    state = (ushort)((mix ^ 122) - 118);
                    label = 27;
                    break;
                case 27:
                    // current takes source, which sets the receiver of O49ED917 in case 10, 29 or
                    // 44.
                    current = source;
                    label = 28;
                    break;
                case 28:
                    if ((int)(state / ~((uint)(mix % ~mix) % state << mix)) < state >> 6)
                    {
                        label = 45;
                        break;
                    }
                    if (state * -53160 == (int)((uint)((int)work + (-391351933 - mix)) / (uint)((uint)mix < work ? 1 : 0) / (uint)(1 << (int)((uint)mix / state / 2385198626u))))
                    {
                        label = 24;
                        break;
                    }
                    state = (ushort)(-127264842 ^ (int)work % (int)((3703511601u & work) << (int)work));
                    label = 57;
                    break;
                case 29:
                    state = (ushort)((1342177280u & 1410445980u % (uint)~(mix * -1652526720 / 1099570561)) - 1342174201u);
                    // Combines current's O49ED917 result with node's IBBB3532 result into an
                    // F02C610C, stored in built for cases 15 and 31.
                    built = new F29A8F0A.F02C610C(current.O49ED917(), node.IBBB3532());
                    state = (ushort)(-~((int)(state / 1065720709u) | mix ^ (int)work));
                    if ((uint)((sbyte)(mix - state) >>> 28) % (uint)~-(int)(state / 362511544u) == 0u)
                    {
                        label = 12;
                        break;
                    }
                    mix = mix + 882119552 >>> 8;
                    if ((uint)(776601600 < state % (102668946 | mix) ? 1 : 0) / 773718046u != 0u)
                    {
                        label = 46;
                        break;
                    }
                    state = (ushort)(50843 ^ (2449907536u - work * 2920181146u < 2704283710u ? 1 : 0) / 679914382);
                    label = 57;
                    break;
                case 30:
                    state = (ushort)(3221 + state);
                    label = 31;
                    break;
                case 31:
                    // node becomes built, so case 32 calls AC13D431 on the value from case 10 or
                    // 29.
                    node = built;
                    mix = mix + state % 1814306080 % mix ^ (int)((uint)mix % state);
                    if (work * 573616u < (uint)(mix ^ -1054632672 ^ (int)work))
                    {
                        label = 4;
                        break;
                    }
                    state = (ushort)((uint)((int)work * (-891457207 & (mix ^ (int)work))) % (uint)~((sbyte)(mix >>> (int)work) / (state ^ 800344230 ^ state)));
                    label = 32;
                    break;
                case 32:
                    // converted keeps node's AC13D431 result until case 42 copies it into node.
                    converted = node.AC13D431();
                    if ((int)((uint)((int)work * mix) % 1491757309u) - (((int)work > 599128454 ? 1 : 0) >> 8) % state == 0)
                    {
                        label = 35;
                        break;
                    }
                    state = (ushort)((state | -187321116) ^ -187311010);
                    label = 57;
                    break;
                case 33:
                    state = (ushort)(27853 ^ 759169024 % state);
                    label = 34;
                    break;
                case 34:
                    code = AD004B06.I0B3001D();
                    state = (ushort)((state - -390578909) / (mix >>> state));
                    label = 35;
                    break;
                case 35:
                    if ((uint)(-998162810 << 1522152860 % (state | 1487950268)) <= (uint)(state / -435009142))
                    {
                        label = 40;
                        break;
                    }
                    mix ^= (int)work * mix;
                    // When work is zero, the loop goes back to case 32 and calls AC13D431 again on
                    // the same node, replacing converted; any other value of work recomputes state
                    // instead.
                    if (work == 0u)
                    {
                        label = 32;
                        break;
                    }
                    state = (ushort)((int)work / (int)((uint)((uint)(mix - 1838438190) < state ? 1 : 0) - work) - -59931);
                    label = 57;
                    break;
                case 36:
                    state = (ushort)(((work - work) / 4290686267u >> 12) + 0u ^ 14132u);
                    label = 37;
                    break;
                case 37:
                    // wrapped is read only by case 40, which moves it into current.
                    wrapped = new F29A8F0A.D6292AA6(I6BBFA37(code));
                    label = 38;
                    break;
                case 38:
                    // OR-ing in a nonzero constant makes work nonzero from here on, whatever it
                    // held before.
                    work = 1133660477u | work;
                    if ((byte)(mix << 10) >= (sbyte)(state * 1822136717 % (int)~work % (mix + -1338097391 >>> mix)))
                    {
                        label = 27;
                        break;
                    }
                    if (((uint)mix % work / (uint)mix >> 1803635077 + state) - 1584080066u == 0u)
                    {
                        label = 7;
                        break;
                    }
                    state = (ushort)(1382582073 + (mix - -82759410));
                    label = 57;
                    break;
                case 39:
                    state = (ushort)((int)work % (int)~((uint)(state * -1926173688 / 1251665210) % ((uint)(-1968778353 % state) / 2155079023u)) + 14132);
                    label = 40;
                    break;
                case 40:
                    current = wrapped;
                    label = 41;
                    break;
                case 41:
                    work = 1611239437u - state / 2251769772u;
                    if ((int)(work % 5224922u) < (int)((uint)(mix | (int)(state % (uint)mix)) % 3742685204u % (uint)~((int)work < state ? 1 : 0)))
                    {
                        label = 46;
                        break;
                    }
                    if (mix % -843219025 * (int)(work * ((uint)(1218167182 * mix) / (uint)((int)work / state))) >= state)
                    {
                        label = 7;
                        break;
                    }
                    work = (uint)((state >>> 6 ^ mix) == -15182 ? 1 : 0);
                    if ((-1975780298 ^ ((int)work > mix / state ? 1 : 0) ^ -1701355891 % (int)~work) == 0)
                    {
                        label = 0;
                        break;
                    }
                    state = (ushort)(59173u ^ work << (-474477634 << mix));
                    label = 57;
                    break;
                case 42:
                    // node takes converted, and state becomes the negated work cut to 16 bits; for
                    // example, work 1 gives 65535.
                    node = converted;
                    state = (ushort)(-(int)work);
                    label = 43;
                    break;
                case 43:
                    // Second exit: when this comparison holds, the method returns without passing
                    // anything more to KB89A51C. Otherwise work and state are recomputed and
                    // control goes back to case 57.
                    if (2606224577u % (uint)(mix >> 24) <= (uint)((short)work & -839205658))
                    {
                        return;
                    }
                    work = (uint)((-(int)(state * 1107319355u) & 2024675348 >> (int)work) - ((uint)(-1820938245 * ((int)work >> 1)) < work % ~work ? 1 : 0));
                    state = (ushort)((-(int)work / (int)~((uint)~state % (uint)~state) | (int)work) + 20741);
                    label = 57;
                    break;
                case 44:
                    state = (ushort)(20480 ^ state & -263574);
                    // resolved is computed the same way as built in case 10 but kept separately;
                    // case 49 moves it into node and stores it under key.
                    resolved = node.A681AA88((System.Type)current.O49ED917());
                    label = 45;
                    break;
                case 45:
                    key = AD004B06.K42FE93E();
                    label = 46;
                    break;
                case 46:
                    if (~work + 3923687893u == 0u)
                    {
                        label = 4;
                        break;
                    }
                    if ((mix * (-1803366258 & mix) & (int)((uint)mix % 3583626902u)) == 0)
                    {
                        label = 23;
                        break;
                    }
                    state = (ushort)(12945 + (((int)work | -((int)work % 1536572052)) << state));
                    label = 57;
                    break;
                case 48:
                    state = (ushort)((state >> (int)work) - (int)((state & work) / (uint)mix) - 12945);
                    label = 49;
                    break;
                case 49:
                    node = resolved;
                    // Passes key, together with the value just taken from resolved, to
                    // KB89A51C.L89DBB34.
                    KB89A51C.L89DBB34(key, node);
                    label = 50;
                    break;
                case 50:
                    // Reads a new seed and passes a fresh LFA9FE92 built from it to
                    // KB89A51C.H80E5739 before the next dispatch.
                    seed = AD004B06.K6333086();
                    KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(seed));
                    work = 848809377u >> 1344980412 * (state / -23322708) % (mix ^ state);
                    state = (ushort)(1276470226 + (-11 / (int)work | -293900698 % (int)work * -(int)(3928967443u % (uint)mix)));
                    label = 57;
                    break;
                case 51:
                    state = (ushort)((work & (uint)(mix == -1282982248 ? 1 : 0)) > state ? 1 : 0);
                    // code is refreshed here so that case 3, if the test below selects it, wraps
                    // this new read.
                    code = AD004B06.I0B3001D();
                    if (-735645890 * ((state >>> 24) % -1297222104) % ((int)work >> (int)(926812818u / (uint)(state - -2112835796))) != 0)
                    {
                        label = 3;
                        break;
                    }
                    state = (ushort)(8 * mix + -1162191038);
                    label = 57;
                    break;
                case 52:
                    // work & 0u is always 0, so state becomes 0 whatever work holds.
                    state = (ushort)(work & 0u);
                    label = 53;
                    break;
                case 53:
                    // Passes a D6292AA6 built from the current code to KB89A51C.H80E5739; case 5
                    // can also jump straight to this step.
                    KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(code)));
                    if ((1397019768 >> state) % ~((state + state >> (-945501762 >>> (int)work)) * ((int)work / mix << (state << state))) != 0)
                    {
                        label = 49;
                        break;
                    }
                    state = (ushort)((int)((uint)(-mix) % (uint)~state << 13) + ((int)work / (mix | mix) ^ 1044824402) + -658937786);
                    label = 57;
                    break;
                case 54:
                    // Default target of the dispatcher, reached when state % 23 is 22; it returns
                    // at once.
                    return;
            }
        }
    }

    /// <summary>
    /// Runs the same kind of loop as H2BA44B6, with flow modulo 26 in case 51 picking the next
    /// case. Its steps take integers from IBBB3532 calls on values returned by KB89A51C.AE0693AA,
    /// usually complemented, and combine them into BF3E65B1 values with |, &amp; or +. The results
    /// are passed to KB89A51C.H80E5739 or stored through L89DBB34 under a key. The method returns
    /// from case 3, from case 4, or from case 46 after sending right on.
    /// </summary>
    private void M6927409()
    {
        // state is a short, so each cast keeps the low 16 bits as a signed value; cases 11 and 25
        // flip fixed bits in it on each pass.
        short state = 0;
        short key = 0;
        F29A8F0A.PEAA23A2 node = default;
        // Count read from AD004B06.P125C2B0 in cases 5 and 14. Cases 9 and 23 subtract from it
        // with byte wraparound, and cases 11 and 25 test it to choose their next case.
        byte counter = 0;
        // Set in case 27 (node's J12218AC result) or case 42 (a BF3E65B1 sum), and read by cases
        // 30 and 44.
        F29A8F0A.PEAA23A2 pending = default;
        F29A8F0A.PEAA23A2 combined = default;
        // The two operands of the combining steps. Most cases store them bitwise-complemented, and
        // the |, & and + steps combine them in that form.
        int left = 0;
        int right = 0;
        // Selector for the dispatcher in case 51; every case that does not jump directly
        // recomputes it.
        uint flow = 0u;
        int label = 0;

        while (true)
        {
            switch (label)
            {
                case 0:
                    // head is fetched first and a second AE0693AA call follows, so right holds the
                    // complement of the first value and left the complement of the second;
                    // reversing the calls would swap the operands.
                    F29A8F0A.PEAA23A2 head = KB89A51C.AE0693AA();
                    left = ~KB89A51C.AE0693AA().IBBB3532();
                    right = ~head.IBBB3532();
                    flow = 13u;
                    // Traced: flow + (byte)flow is 26, and 2040218540 + 26 is 2040218566. Its
                    // negation plus 1985254856 is -54963710, which as a uint is 4240003586,
                    // exactly 26 × 163077061. So the first dispatch always goes to case 50.
                    flow = (uint)(-(int)(2040218540u + (flow + (byte)flow)) - -1985254856);
                    label = 51;
                    break;
                case 51:
                    // flow % 26 is 0 to 25; 25 is the only remainder not listed and leads to case
                    // 46, which sends right on and returns.
                    label = (flow % 26u) switch
                    {
                        0u => 50,
                        1u => 1,
                        2u => 3,
                        3u => 5,
                        4u => 7,
                        5u => 9,
                        6u => 10,
                        7u => 12,
                        8u => 14,
                        9u => 16,
                        10u => 18,
                        11u => 20,
                        12u => 22,
                        13u => 23,
                        14u => 24,
                        15u => 26,
                        16u => 27,
                        17u => 29,
                        18u => 33,
                        19u => 34,
                        20u => 36,
                        21u => 38,
                        22u => 40,
                        23u => 41,
                        24u => 44,
                        _ => 46
                    };
                    break;
                case 50:
                    flow = 1060000909u ^ (flow >> (int)flow) % 3577011643u;
                    // Since left and right are complements, left | right equals ~(a & b) for the
                    // two fetched values a and b. With a = 6 and b = 3 it is ~2, that is -3.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
                    // left is replaced by AD004B06.NF36CCA6 after the combined value is passed on,
                    // so a later case 2 passes this new value.
                    left = AD004B06.NF36CCA6();
                    state = (short)((-(int)(flow & flow) & (int)flow) % (2125340452 >>> ((int)flow >>> 10)));
                    flow = (flow & 516734976u) + 3633530759u;
                    label = 51;
                    break;
                case 1:
                    flow = (uint)((-1587172537 | -2126870522 - (state & -107481324)) + 1585468614);
                    label = 2;
                    break;
                case 2:
                    // Passes left on its own, without combining it with right.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left));
                    if (-132896806 >>> (-1130870893 << (1883108105u < (uint)((int)flow + state) ? 1 : 0)) != 0)
                    {
                        label = 4;
                        break;
                    }
                    flow = (uint)(state % ((int)flow > (int)((uint)state % (uint)state) >> (int)flow ? 1 : 0));
                    flow = 849162258u ^ 3248102661u + (uint)((int)(1713755692u % (uint)state) == state ? 1 : 0) << 685711955 / state;
                    label = 51;
                    break;
                case 3:
                    // Exit without passing a final value.
                    return;
                case 4:
                    flow = (uint)((int)~(flow + 3809160577u) % -326667342);
                    // case 4 returns only when this difference is zero; otherwise flow is
                    // recomputed and control goes back to case 51.
                    if (-1943359845 - (state >>> 18) == 0)
                    {
                        return;
                    }
                    flow = (uint)(1 + -58435193 % state + -2063157506);
                    label = 51;
                    break;
                case 5:
                    flow = (uint)((int)(4028449185u | flow) ^ (state >>> 16 ^ state)) / (uint)((uint)(state * 716470458) < 2318854949u ? 1 : 0) ^ 4234392029u;
                    // Sets the count that case 11 tests.
                    counter = AD004B06.P125C2B0();
                    label = 6;
                    break;
                case 6:
                    flow &= 93238336u;
                    flow = (uint)(sbyte)state / 1602931340u - (uint)state ^ (uint)(state + (state >> (int)flow));
                    if ((uint)((byte)flow >>> 15 >> 1) / (32794u % (uint)(-state)) != 0u)
                    {
                        label = 46;
                        break;
                    }
                    flow = ((uint)(sbyte)state / (1u / ((uint)state / (uint)state)) >> state) - 1718914644u;
                    label = 51;
                    break;
                case 7:
                    flow = (uint)(-3 ^ 0 * (state << (int)(3376273427u / (flow | flow))));
                    // key from AD004B06.F31E7C28 selects what case 8 loads through
                    // KB89A51C.HD0F6727.
                    key = AD004B06.F31E7C28();
                    label = 8;
                    break;
                case 8:
                    node = KB89A51C.HD0F6727(key);
                    // Passes node's J12218AC result, not node itself, to H80E5739.
                    KB89A51C.H80E5739(node.J12218AC());
                    if ((int)(3818984621u * (9646594u ^ flow)) % (int)~flow == 0)
                    {
                        label = 13;
                        break;
                    }
                    flow = 1790140202u + ((uint)(630663598u < (622769065u | flow) ? 1 : 0) - 1302579488u);
                    label = 51;
                    break;
                case 9:
                    flow = (uint)(-327052873 >> (int)(2510697535u % flow)) / (uint)(-state) ^ 4294967293u;
                    // 0u >> state is 0, so this subtracts (uint)state from counter and keeps the
                    // low 8 bits: counter 5 and state 2 give 3, and counter 0 and state 1 give
                    // 255.
                    counter = (byte)(counter - ((uint)state ^ 0u >> state));
                    state = (short)(1553842313 * (state << 9) >>> 2 & 1765975273);
                    flow = (3491140742u | flow) + (uint)((int)(flow << 30) >> -493776975 / state) - 3267808619u;
                    label = 51;
                    break;
                case 10:
                    flow = (uint)((177134859 & state) - 1027);
                    label = 11;
                    break;
                case 11:
                    // The counter is copied before state changes. A nonzero counter sends control
                    // to case 6 and skips the tests below.
                    byte snapshot = counter;
                    // Flips the same bits of state each time, so two passes through this case
                    // restore them.
                    state ^= 1153;
                    flow += 159139366u;
                    if (snapshot != 0)
                    {
                        label = 6;
                        break;
                    }
                    if (((int)(3516332833u % (uint)~(-(int)flow % (int)flow)) ^ state) != (-1274842708 | 440005144 & state))
                    {
                        label = 13;
                        break;
                    }
                    state = (short)((flow | 1596654641u) % 23445u / (uint)((int)(flow << state) % -1073624939 >> (int)flow));
                    flow = (uint)(-1724433115 ^ state & -52);
                    label = 51;
                    break;
                case 12:
                    flow = (uint)((uint)(185092105 % ((state ^ (int)flow) >> (int)flow)) > (flow - 4294934788u ^ flow) ? 1 : 0) + 159139362u;
                    label = 28;
                    break;
                case 13:
                    flow = (uint)state / 1237421736u;
                    flow = (2525828110u | (28u | flow)) - 2123039498u;
                    label = 51;
                    break;
                case 14:
                    flow = ((flow ^ 371418762u) << 7) + (uint)state + 4176668527u ^ 162444912u;
                    counter = AD004B06.P125C2B0();
                    label = 15;
                    break;
                case 15:
                    flow = 447498023u % (uint)(-416903256 >> ((int)flow >>> 23)) - flow;
                    if ((sbyte)state == 0)
                    {
                        label = 21;
                        break;
                    }
                    flow = (uint)(state + 2116689409 - 1845793633);
                    label = 51;
                    break;
                case 16:
                    flow = 2891058764u ^ flow * 3680884428u;
                    label = 17;
                    break;
                case 17:
                    // Same two fetches as case 0 but with the roles reversed: left now holds the
                    // complement of the first value and right that of the second.
                    F29A8F0A.PEAA23A2 fresh = KB89A51C.AE0693AA();
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~fresh.IBBB3532();
                    state = (short)(-2070000765 >> (int)flow);
                    flow ^= 203893830u;
                    label = 51;
                    break;
                case 18:
                    flow = (uint)(-(int)flow - -203893830);
                    label = 19;
                    break;
                case 19:
                    // With both operands complemented, right & left equals ~(a | b); for 6 and 3
                    // it is ~7, that is -8.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
                    state = (short)(1533564577 >> (int)flow);
                    flow = (uint)((state << (int)flow >> (int)flow) - -1428974858);
                    label = 51;
                    break;
                case 20:
                    flow = (uint)(state - -108031736 ^ 108053913);
                    label = 21;
                    break;
                case 21:
                    key = AD004B06.F31E7C28();
                    flow = (uint)((int)((uint)(2089408018 >>> (-1105430082 & (int)flow)) / 1982581804u) == (int)((flow | 2744673552u) >> 27) * (state ^ (int)flow) ? 1 : 0);
                    flow = 130u - flow ^ 3735977864u;
                    label = 51;
                    break;
                case 22:
                    flow = 1913471639u - flow - 2472461197u;
                    node = KB89A51C.HD0F6727(key);
                    if (~(479562010u | flow - flow) == 0u)
                    {
                        label = 2;
                        break;
                    }
                    flow = (uint)(state + -2028145426);
                    label = 51;
                    break;
                case 23:
                    flow = (uint.MaxValue ^ flow) - 2028123248u;
                    KB89A51C.H80E5739(node.J12218AC());
                    // Reduces counter again with byte wraparound, by an amount that depends on
                    // flow.
                    counter = (byte)(counter - (3096589985u % ~flow - (2584902043u << (1890181930 % (int)~flow | -2900)) + 1862760800u));
                    if (-661654605 >>> 154 % (int)~flow < (-1355959617 & -state))
                    {
                        label = 2;
                        break;
                    }
                    flow = (uint)(-272848143 + (-(-567489987 * state) >>> state));
                    label = 51;
                    break;
                case 24:
                    flow = (177238u & flow) + 4294799294u;
                    label = 25;
                    break;
                case 25:
                    // Same pattern as case 11 but with a different bit mask on state; a nonzero
                    // counter goes to case 15.
                    byte remaining = counter;
                    state ^= 22176;
                    if (remaining != 0)
                    {
                        label = 15;
                        break;
                    }
                    if (((int)flow % 1513053492 ^ state) == 0)
                    {
                        label = 39;
                        break;
                    }
                    key = (short)(-10803164 ^ ((int)flow ^ (-82782840 | (int)flow & -2020775506) | (int)~flow % state + 1235495973 / ~(state >> state)));
                    if (((state ^ (byte)state) & -1809694060 >>> ((int)flow & 1897348903)) != 0)
                    {
                        label = 43;
                        break;
                    }
                    flow = (uint)(-100183492 + 1631187757 / (int)((flow * 1119104929u & 1362717568u) + 3220370947u));
                    label = 51;
                    break;
                case 26:
                    flow = (uint)state & flow / (flow * 3375883957u);
                    node = KB89A51C.HD0F6727(key);
                    if ((uint)(-(int)flow) < (flow / (uint)(((int)flow < 437475979 ? 1 : 0) | 1857075845) & 4118u))
                    {
                        label = 11;
                        break;
                    }
                    flow = flow << (int)((uint)state % ~flow) & 3903167024u;
                    if (-1175000233 % ~(-1420279186 % (int)~flow) != 0)
                    {
                        label = 31;
                        break;
                    }
                    if ((short)(flow - 293714457u) == 0)
                    {
                        label = 32;
                        break;
                    }
                    flow = (uint)(~(state - -282648523 + -921544446) - -444372203);
                    label = 51;
                    break;
                case 27:
                    flow = (1754669458u ^ ((uint)(state | 423422385) | ~flow)) - 3622357601u;
                    // pending keeps node's J12218AC result until case 30 or 44 uses it.
                    pending = node.J12218AC();
                    label = 28;
                    break;
                case 28:
                    if ((state > state ? 1 : 0) * (1821916058 | (1630078883 | state)) > (int)(2778878616u % (uint)state & flow | 27301596u) * ((int)(flow << 27) * (state | state)))
                    {
                        label = 13;
                        break;
                    }
                    if ((int)flow / state >> (int)flow >> (int)flow - -1558417892 != 0)
                    {
                        label = 21;
                        break;
                    }
                    if (~(state >> (int)flow >> (int)flow >> 21) == 0)
                    {
                        label = 42;
                        break;
                    }
                    flow = (161504400u / (uint)((-1156403528 << state) * (596662056 >> (int)flow)) & 2670030123u) + 3558579092u;
                    label = 51;
                    break;
                case 29:
                    flow = (uint)(short)(flow % (uint)~(state >>> 4)) % flow ^ 736362496u;
                    label = 30;
                    break;
                case 30:
                    // Pairs pending with a fresh AE0693AA value: left gets the complement of
                    // pending's IBBB3532 result, and right the complement of the fetched value's.
                    F29A8F0A.PEAA23A2 queued = pending;
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~queued.IBBB3532();
                    label = 31;
                    break;
                case 31:
                    flow = 2140713630u / (uint)(state - state - (774758673 - state) & -1186661384 - ((int)flow >> state));
                    label = 32;
                    break;
                case 32:
                    state = (short)((-1878897656 | (flow == flow ? 1 : 0)) * (state >> 27 >>> 25) - -1077949507 % state);
                    if ((0 ^ state) < (int)((3917757960u & 1871990842u / ~flow) / 371843508u))
                    {
                        label = 0;
                        break;
                    }
                    state = (short)(flow * 980029806u);
                    if (((state + (int)flow | 0) ^ (int)((uint)state % ~flow) / ~state) != 0)
                    {
                        label = 46;
                        break;
                    }
                    flow = (uint)(2008377635 % (((int)flow | state) >>> (int)flow | -460687859) + 1429024357);
                    label = 51;
                    break;
                case 33:
                    flow = ((uint)(1883295946 >>> state < (int)flow ? 1 : 0) | flow) - 1594650556u;
                    // merged is ~(b & a) of the current complemented operands. Its own IBBB3532
                    // result is then complemented into right and paired with a new fetch in left,
                    // so a following | or & step takes merged as one operand.
                    F29A8F0A.PEAA23A2 merged = new F29A8F0A.BF3E65B1(right | left);
                    state = (short)(flow ^ 1u);
                    left = ~KB89A51C.AE0693AA().IBBB3532();
                    right = ~merged.IBBB3532();
                    flow = (uint)(state << ~((int)flow % (int)~flow - -1339584577));
                    if ((763392308 << state) + (412613415 >> state) >>> (ushort)((uint)(-state) % (uint)(flow > 892627775u ? 1 : 0)) == 0)
                    {
                        label = 37;
                        break;
                    }
                    if (state >> ((int)flow >>> ((int)flow & 1436167218) ^ (int)flow / state % (int)flow) == (int)((uint)(short)((int)flow / 1227782822 - 1697722414) % (uint)(state / ~(((int)flow > -1046764889 ? 1 : 0) / (1219615670 - state)))))
                    {
                        label = 39;
                        break;
                    }
                    flow = ((uint)((short)(flow - flow) ^ -1745199623) | (uint)(1882467334 >>> state) / (uint)((int)flow | state) ^ (uint)~(-2035293384 & state)) ^ 592086510u;
                    label = 51;
                    break;
                case 34:
                    flow = (uint)(766708802 ^ ~(-459464292 % (int)flow + (state + -1380986336)));
                    label = 35;
                    break;
                case 35:
                    // combined holds left & right, which with complemented operands is ~(a | b);
                    // case 39 moves it into node.
                    combined = new F29A8F0A.BF3E65B1(left & right);
                    if (state % (-148474988 % ((int)flow >> 6)) >>> (byte)(flow * (71128758u / flow)) < ((uint)state < (flow ^ 1350140625u) ? 1 : 0))
                    {
                        label = 25;
                        break;
                    }
                    flow = (flow ^ (uint)(state / state & (-434965458 >> state) / (int)flow)) - 3723567810u;
                    label = 51;
                    break;
                case 36:
                    flow = (flow - (uint)(1829673395 & state) ^ (uint)~(state + -340037841)) + 3384128014u;
                    key = AD004B06.F31E7C28();
                    label = 37;
                    break;
                case 37:
                    state = (short)(flow | 852092256u);
                    if ((uint)((state >>> 10) + (int)flow) % 438889126u < (uint)(4025786 + state))
                    {
                        label = 17;
                        break;
                    }
                    if ((ushort)(flow + flow + 171180560u) == 0)
                    {
                        label = 35;
                        break;
                    }
                    flow = (flow | 3738440u) * (uint)((int)flow / (-1198363389 % state >> (int)flow - 1026983200));
                    if (-1970022643 >>> ~(state * state) == 0)
                    {
                        label = 30;
                        break;
                    }
                    flow = (uint)((-1883291126 >> -state) - -611464257);
                    label = 51;
                    break;
                case 38:
                    flow = (uint)(-((int)flow == state ? 1 : 0) + -688101008);
                    label = 39;
                    break;
                case 39:
                    node = combined;
                    flow = 31073117u % (uint)(((int)(3417883706u % (uint)state) & (state ^ -1902318973)) + -1459997184);
                    flow = (uint)(1758752386 ^ state * -45238);
                    label = 51;
                    break;
                case 40:
                    flow = (uint)((137034253 & state) + -105954467);
                    // Stores node, as set by an earlier case, under key through KB89A51C.L89DBB34.
                    KB89A51C.L89DBB34(key, node);
                    flow = (uint)((int)(2441412633u * flow | 853817344u) / 60068);
                    flow = 3015538550u ^ flow;
                    label = 51;
                    break;
                case 41:
                    flow = (uint)(((int)(3023164853u - (2039250623u << state)) >> (int)flow) + -463949);
                    label = 42;
                    break;
                case 42:
                    // Here the IBBB3532 results are not complemented but added. In an unchecked
                    // context int addition wraps, so 2147483647 + 1 gives int.MinValue.
                    F29A8F0A.PEAA23A2 latest = KB89A51C.AE0693AA();
                    right = KB89A51C.AE0693AA().IBBB3532();
                    left = latest.IBBB3532();
                    state = (short)(1107490955 % state / (state ^ 570425346));
                    flow = (uint)((int)((uint)state % flow) < 25319612 ? 1 : 0);
                    // pending holds the sum, which case 44 stores under the key read on the next
                    // line.
                    pending = new F29A8F0A.BF3E65B1(right + left);
                    key = AD004B06.F31E7C28();
                    label = 43;
                    break;
                case 43:
                    state = (short)(state << (int)(440537663u % flow) | (int)~flow);
                    if ((state | -1611272328) >= (int)(2300321073u / flow / (flow % 3173913097u << state)))
                    {
                        label = 8;
                        break;
                    }
                    state = (short)(-(int)((3514967996u | flow) >> 22));
                    flow = (uint)((-1683938395 > (int)flow ? 1 : 0) % 337624736) / 2158163511u - 2420877808u;
                    label = 51;
                    break;
                case 44:
                    flow = 2420115814u + (1872475803u | flow);
                    // Stores pending (a sum or a J12218AC result) under key, then replaces right
                    // with AD004B06.NF36CCA6.
                    node = pending;
                    KB89A51C.L89DBB34(key, node);
                    right = AD004B06.NF36CCA6();
                    if (flow == 0u)
                    {
                        label = 37;
                        break;
                    }
                    flow = (uint)(1831300240 + (-(state * ~state) + ~-(-state)));
                    label = 51;
                    break;
                case 46:
                    // Final step: right, whatever its last value, goes through I6BBFA37 into a
                    // D6292AA6 that is passed to H80E5739, and the method returns.
                    KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(right)));
                    return;
            }
        }
    }
}
