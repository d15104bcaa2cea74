public partial class F29A8F0A
{
    /// <summary>
    /// A state machine runs one block per loop pass, chosen by step, and keeps a running mix of
    /// step and seed. Dispatch (-1) sends control to the block named by seed % 15, and each block
    /// updates seed and then either returns to Dispatch or jumps straight to another block. Along
    /// the way it fetches codes from AD004B06, looks up entries through KB89A51C, and builds
    /// combined from entry data and saved. When the loop ends, it raises one BF3E65B1 carrying
    /// count.
    /// </summary>
    private void M7AA3FB9()
    {
        // Step values: Restart and the numbered blocks 2 to 22 are cases, Dispatch (-1) cannot
        // clash with any of them, and Finish (23) has no case, so reaching it ends the while loop.
        const int Restart = 0;
        const int Dispatch = -1;
        const int Finish = 23;

        // These locals are declared outside the loop so their values carry from one block to the
        // next, for example code from block 2 into block 3 and entry from block 3 into block 5.
        uint mask = 0u;
        short code = 0;
        PEAA23A2 entry = default;
        uint factor = 0u;
        int count = 0;
        PEAA23A2 saved = default, pending = default, current = default, combined = default;
        uint seed = 0u;
        byte marker = 0;
        bool leave = false;
        int step = Restart;

        while (step != Finish)
        {
            switch (step)
            {
                case Restart:
                    // marker is later cast to sbyte at runtime with no checked context, so 255
                    // reaches the IB9D9A21 constructor as -1.
                    marker = byte.MaxValue;
                    seed = 419714062u;
                    // By C# precedence the + binds first, then &, then ^, so 0u & (...) is 0 and
                    // seed becomes 1200022530, whatever it held before. That value is divisible by
                    // 15, so the first Dispatch takes the default branch.
                    seed = 0u & 1393427361u + ((uint)(seed > seed ? 1 : 0) & 3962555836u) ^ 1200022530u;
                    step = Dispatch;
                    break;

                case Dispatch:
                    // Residues 1 to 13 map to fixed blocks and 14 ends the loop. Residue 0 has no
                    // case, so the default branch recomputes seed and stays in Dispatch.
                    switch (seed % 15u)
                    {
                        case 1: step = 2; break;
                        case 2: step = 3; break;
                        case 3: step = 5; break;
                        case 4: step = 9; break;
                        case 5: step = 10; break;
                        case 6: step = 11; break;
                        case 7: step = 13; break;
                        case 8: step = 14; break;
                        case 9: step = 15; break;
                        case 10: step = 18; break;
                        case 11: step = 19; break;
                        case 12: step = 20; break;
                        case 13: step = 21; break;
                        case 14: step = Finish; break;
                        default:
                            seed = 1808988902u + ((874839066u >> (int)seed) - (441533916u | seed));
                            // This is raised on every pass that lands on residue 0, including the
                            // first pass after each Restart.
                            KB89A51C.H80E5739(new IB9D9A21((sbyte)marker));
                            // seed > seed is false, so the divisor is ~0 cast to uint, 4294967295,
                            // and the quotient is 0; the jump to block 22 happens only when seed
                            // equals 3599593603.
                            if (672570880u / (uint)~(seed > seed ? 1 : 0) == 3599593603u - seed)
                            {
                                step = 22;
                                break;
                            }

                            seed = (uint)((int)(4103631250u / ((4197012009u ^ seed) / seed)) == ((int)seed < (int)(seed - seed) ? 1 : 0) % (int)~(seed & seed) ? 1 : 0) ^ 19090606u;
                            break;
                    }

                    break;

                case 2:
                    // Shift counts taken from (int)seed use only their low five bits, as C# masks
                    // shift counts for 32-bit operands, so any seed gives a shift between 0 and
                    // 31.
                    seed = (uint)((1670193828 / (int)((seed >> (int)seed) + (seed >> (int)seed)) << ((int)seed << -(int)seed - -(int)seed)) + 1560220686);
                    // The code fetched here is what blocks 3 and 11 pass to HD0F6727 and what
                    // block 10 stores with L89DBB34.
                    code = AD004B06.IA839A2A();
                    seed -= 2643576222u;
                    if (((sbyte)seed / (int)seed & (int)((2266229006u | seed) * seed) | ((3122595482u + seed) * 0u > 1059050045u ? 1 : 0)) != 0)
                    {
                        step = 6;
                        break;
                    }

                    seed = 1283300960u ^ 2435791142u * seed;
                    step = Dispatch;
                    break;

                case 3:
                    seed = (uint)((int)seed / -2077129033 - -2071105136);
                    entry = KB89A51C.HD0F6727(code);
                    seed = (uint)((int)seed >> (1896055938 | ((int)(seed + 3927234618u) > -1987256946 >>> (int)seed ? 1 : 0)));
                    // >>> is an unsigned right shift. The result selects block 16, which copies
                    // current into saved, or block 4.
                    step = -880399433 >>> (int)seed - ((int)seed + 185741241) == 0 ? 16 : 4;
                    break;

                case 4:
                    // ~seed is zero only when seed is uint.MaxValue.
                    if (~seed == 0u)
                    {
                        step = 7;
                        break;
                    }

                    seed = 1027420188u ^ 1922809501u >> (-317667539 >>> (int)seed) & (uint)(-213946997 < (int)(2768475804u ^ seed) ? 1 : 0) & 3190598705u + (seed + 3793113136u);
                    step = Dispatch;
                    break;

                case 5:
                    seed += 3526435250u;
                    // pending is read later, where blocks 9 and 14 copy it into entry, and block
                    // 13 can replace it first.
                    pending = entry.J12218AC();
                    step = 6;
                    break;

                case 6:
                    seed = (uint)((int)(2u + seed + seed) % ((int)seed % (int)(1033258528u ^ seed / 2100528183u)));
                    step = seed % (uint)(-1113800798 | -1346532695 >> (int)seed) == 0u ? 17 : 7;
                    break;

                case 7:
                    code = (short)(1826000288 - ((int)seed >>> (int)seed) ^ 1826000293);
                    step = 8;
                    break;

                case 8:
                    if ((int)(seed / 3937988146u % 3155437610u | seed) >= -(1959235966 << (int)seed << ((int)seed & 134610821)) || -(-491566554 & -1223524094 / (int)(seed | 3659702153u)) == -(int)~seed << 24)
                    {
                        step = 12;
                        break;
                    }

                    seed = seed & 3123320076u ^ 3070388359u;
                    step = Dispatch;
                    break;

                case 9:
                    seed = (seed >> (int)seed >> (int)(seed / 3543355412u) ^ 581953939u) >> (((int)seed & -1626950626) << 2) + (int)seed ^ 2u;
                    // entry now refers to the value read from the previous entry in block 5, so a
                    // later HD0F6727 lookup or AE0693AA call is needed to switch to another one.
                    entry = pending;
                    seed = (uint)(-(int)(seed / (uint)~((int)seed % (int)seed)) >>> (int)seed);
                    seed = (seed | 0u) + 121352060u;
                    step = Dispatch;
                    break;

                case 10:
                    seed = (3281117098u ^ 3859846798u << (1739644036u == ~seed ? 1 : 0)) + 3665737436u;
                    // The current code and entry pair is handed back to KB89A51C before a new code
                    // is fetched, so the pair that gets stored is the one from the previous steps.
                    KB89A51C.L89DBB34(code, entry);
                    code = AD004B06.IA839A2A();
                    seed = 1438472321u * (4294967291u % (uint)(-863026381 ^ (seed > 2118069381u ? 1 : 0)));
                    seed = (uint)(-((int)(seed * seed) % 429328803 - -803760228) + -357342587);
                    step = Dispatch;
                    break;

                case 11:
                    seed = (uint)((sbyte)~(seed * 118742656u) + 1952178377);
                    entry = KB89A51C.HD0F6727(code);
                    if ((uint)(-1055817174 % -(int)seed << (((int)seed + 2058994183) * 184903571 & -1325056340)) <= (uint)((int)seed / -(int)(seed * seed)))
                    {
                        // Restart resets marker and sets seed back to its fixed start value, so
                        // the run begins again from the first Dispatch.
                        step = Restart;
                        break;
                    }

                    seed = ~(2004345538u / seed);
                    step = 12;
                    break;

                case 12:
                    // current only reaches saved through block 16, so block 18 sees a default
                    // saved unless block 16 has run since.
                    current = entry.J12218AC();
                    count = AD004B06.H789B4B9();
                    // factor is seed, plus 1 only when seed - 1763940789 wraps to exactly
                    // 4254889753. For seed = 10 the comparison fails and factor is 10.
                    factor = (uint)(4254889753u == seed - 1763940789u ? 1 : 0) + seed;
                    seed = (factor + factor) * 19u;
                    seed = 3090163498u ^ (1790818694u & factor % 2885098844u) / (byte)((int)seed / (int)seed);
                    step = Dispatch;
                    break;

                case 13:
                    seed = (uint)(-6264 ^ (short)(6204 - (seed == factor ? 1 : 0)));
                    // count comes from block 12 or block 22, whichever ran last, and I6BBFA37
                    // turns it into the value wrapped as the new pending.
                    pending = new D6292AA6(I6BBFA37(count));
                    // A break inside the do loop leaves only that loop, so leave carries the exit
                    // out to the switch below.
                    do
                    {
                        seed = (uint)((int)factor < (int)factor ? 1 : 0);
                        if (((int)seed >> 12) / (int)~seed != 0)
                        {
                            leave = true;
                            break;
                        }

                        factor = (uint)((uint)(-(int)seed) < (uint)(short)(538865u < (uint)((int)factor / (int)~seed) ? 1 : 0) ? 1 : 0);
                    } while (((sbyte)seed | (int)factor) - (int)(2092284311u + (seed & 3407250569u ^ factor)) == 0);

                    if (leave)
                    {
                        // leave is cleared before use so the next inner loop starts false.
                        leave = false;
                        step = 12;
                        break;
                    }

                    seed = (uint)(-1291072703 + ((int)factor >> 23));
                    step = Dispatch;
                    break;

                case 14:
                    seed = (factor - 3334024626u - 2701839370u / ~(factor >> (int)seed) | factor) - 960942670u;
                    do
                    {
                        // entry is reset from pending on each pass of this loop, before the exit
                        // test.
                        entry = pending;
                        if (1295724942 >> (945661140 >> (int)seed) == 0)
                        {
                            leave = true;
                            break;
                        }

                        seed = (uint)((int)((factor & factor) >> (int)factor) / -1618482756 >> (int)factor);
                        factor = (uint)((int)seed == -(int)factor ? 1 : 0);
                    } while ((int)((ushort)factor % 4028531458u) < -(int)(factor / factor));

                    if (leave)
                    {
                        leave = false;
                        step = Restart;
                        break;
                    }

                    seed = seed * 4294967207u - 3553410772u;
                    step = Dispatch;
                    break;

                case 15:
                    seed = 846568204u ^ (factor | 2709877164u) * (seed * (seed | factor));
                    step = 16;
                    break;

                case 16:
                    saved = current;
                    step = 17;
                    break;

                case 17:
                    // XOR with 0u changes nothing, so mask starts as factor ^ seed; the next line
                    // may set its lowest bit.
                    mask = factor ^ seed ^ 0u;
                    if ((1857147179u ^ factor) >= (uint)(short)(seed - factor))
                    {
                        step = Restart;
                        break;
                    }

                    // The comparison adds 1 to the low bit only when factor is above 1569024167.
                    mask = (uint)(factor > 1569024167u ? 1 : 0) | mask;
                    if (1210060061u % ~seed / 2280403u >> 31 != 0u)
                    {
                        step = 4;
                        break;
                    }

                    seed = (uint)((int)(2366423824u | factor) - (1587840006 << (1745135107 | (int)factor)) == -494785502 / ~(2016100148 % (short)factor) ? 1 : 0) - 4251367101u;
                    step = Dispatch;
                    break;

                case 18:
                    seed = (uint)((int)(seed - 1981199891u) % (1454297136 >> ~(int)mask));
                    // combined pairs the O49ED917 result of the current entry with saved, and
                    // block 19 then feeds it a fresh entry through HCA004A9.
                    combined = new G22973B1(entry.O49ED917(), saved);
                    factor = 3213844898u * seed;
                    seed = 1141289225u + 2198485011u % (uint)~((int)(factor % ~factor) / (int)mask);
                    step = Dispatch;
                    break;

                case 19:
                    seed = factor - (factor - 817583005u) ^ 817583005u;
                    // entry is replaced by the value from AE0693AA, so blocks after this one work
                    // with that entry rather than the looked-up one.
                    entry = KB89A51C.AE0693AA();
                    combined.HCA004A9(entry);
                    if (mask / ~(factor & mask - seed) >> (-955213286 | (int)factor % (int)~seed) < (uint)((mask == seed % ~seed ? 1 : 0) * 1352022051))
                    {
                        step = 8;
                        break;
                    }

                    seed = 2274705821u + (mask & 2914222143u);
                    step = Dispatch;
                    break;

                case 20:
                    seed = 2400153096u / (uint)(-(int)mask);
                    // The returned entry is discarded here, unlike block 19, which keeps it.
                    KB89A51C.AE0693AA();
                    if (((-(int)seed ^ (int)(2407675038u | seed) | (int)factor % -910175462) ^ (int)mask) == 0)
                    {
                        step = 8;
                        break;
                    }

                    seed = seed * (1495691777u & factor) - 0u + 621886228u;
                    step = Dispatch;
                    break;

                case 21:
                    seed = (uint)((int)factor >> ((sbyte)seed / (int)~factor >> ((int)factor << (int)seed)));
                    step = 22;
                    break;

                case 22:
                    // count is refreshed here as well as in block 12, and the value reported after
                    // the loop is whichever of the two ran last.
                    count = AD004B06.H789B4B9();
                    seed = (uint)(295496632 % ((int)mask >> (int)seed) % (int)~(3527101346u * seed % 1102571787u ^ 729818166u & (mask | seed)));
                    seed = 101190573u - (seed ^ 3783307056u) - 223696079u;
                    step = Dispatch;
                    break;
            }
        }

        seed = (uint)(((int)(2416063236u - ~mask) / (int)(2659374618u % (factor ^ 532405816u)) | (int)factor % -660718199) - -3);
        // This runs once, after step reaches Finish, and reports the last count.
        KB89A51C.H80E5739(new BF3E65B1(count));
    }

    /// <summary>
    /// A second state machine, with a seven-way Dispatch and two exit states. Before the loop it
    /// stores one code and entry pair. Finish (11) is reached when seed % 7 is 6, and Done (12)
    /// only from block 5. Blocks raise BF3E65B1 events for first and for first | second, and raise
    /// the J12218AC result of a looked-up entry.
    /// </summary>
    private void L988A138()
    {
        const int Dispatch = -1;
        const int Finish = 11;
        const int Done = 12;

        byte low = 0;
        int first = 0;
        sbyte shift = 0;
        uint bits = 0u;
        int second = 0;
        PEAA23A2 pending = default;
        int seed;
        short code = AD004B06.I781F008();
        PEAA23A2 entry = KB89A51C.AE0693AA();
        // The code from I781F008 and the entry from AE0693AA are stored as a pair before any block
        // runs.
        KB89A51C.L89DBB34(code, entry);
        seed = -27;
        // seed becomes 732629513, which is 7 × 104661359, so the first Dispatch falls to the
        // default branch.
        seed += 732629540;
        int step = Dispatch;

        while (step != Finish && step != Done)
        {
            switch (step)
            {
                case Dispatch:
                    // seed is read as uint here, so negative seeds still give residues 0 to 6.
                    switch ((uint)seed % 7u)
                    {
                        case 1: step = 0; break;
                        case 2: step = 3; break;
                        case 3: step = 6; break;
                        case 4: step = 9; break;
                        case 5: step = 10; break;
                        case 6: step = Finish; break;
                        default:
                            seed = (((-745472455 << seed) + 1921651745) * ((seed | seed) / 1854336957) >> ((seed | -1867298432) & seed)) - 27;
                            // The body runs at least once, and each pass fetches a new first from
                            // D7B97530 and raises it wrapped in BF3E65B1.
                            do
                            {
                                first = AD004B06.D7B97530();
                                KB89A51C.H80E5739(new BF3E65B1(first));
                                bits = (uint)(((int)((uint)seed % 1454387338u) >> 18) / -575668289);
                            } while ((int)((uint)seed % (uint)(-(1627889077 << (2066611243 >>> (int)bits)))) < -1677653063 % (int)~bits * (-859854331 % (ushort)seed));

                            seed = 1535183551 >>> ((bits > 428797226u ? 1 : 0) >>> seed ^ 143469715 >>> seed);
                            shift = (sbyte)((int)(1949839788u / (uint)seed & 3978326935u) / ((int)bits + (seed >>> seed)) - (-1273539709 >> -seed));
                            code = (short)((seed / (int)~(bits / ~bits) << shift) + 96014504);
                            // The ushort cast keeps seed between 0 and 65535 for the test below.
                            seed = (ushort)(bits % 34766856u);
                            if ((uint)((int)bits / ~(sbyte)((int)bits * seed)) / 545423360u > (uint)(-(((uint)seed > bits ? 1 : 0) ^ -1111550283)))
                            {
                                step = 1;
                                break;
                            }

                            seed = (((int)bits < -1104319175 ? 1 : 0) << ((int)bits ^ ((int)((uint)shift / 3678050699u) ^ (int)bits << shift))) - 418592751;
                            break;
                    }

                    break;

                case 0:
                    seed = ((shift ^ (int)(bits << 20)) & (int)(bits - 1807309835u)) / 630488241;
                    entry = KB89A51C.HD0F6727(code);
                    // The J12218AC result of the looked-up entry is raised directly, not kept in
                    // pending.
                    KB89A51C.H80E5739(entry.J12218AC());
                    step = 1;
                    break;

                case 1:
                    seed = 1196031298 | (int)bits;
                    step = (int)((uint)seed / 2025610770u) % (shift * 915795896) != 0 ? 8 : 2;
                    break;

                case 2:
                    // XOR with 65535 flips the low 16 bits of bits before truncation to short. For
                    // bits = 0 the result is 65535, which becomes -1.
                    code = (short)((int)bits ^ 65535);
                    shift = (sbyte)(bits - 2307371306u);
                    seed = -seed - 1175079208;
                    step = Dispatch;
                    break;

                case 3:
                    seed = shift >>> 10 ^ 1198916285;
                    step = 4;
                    break;

                case 4:
                    entry = KB89A51C.HD0F6727(code);
                    // shift becomes 0 or 1, depending on the comparison.
                    shift = (sbyte)(3342059442u > (uint)(seed & ((int)((uint)shift / (uint)shift) & shift)) ? 1 : 0);
                    // With shift at 0 or 1, the product is zero only for 0, so shift 0 goes to
                    // block 1 and shift 1 goes to block 5.
                    step = -13343524 * shift == 0 ? 1 : 5;
                    break;

                case 5:
                    // While this holds, control returns to block 4, which repeats the lookup and
                    // recomputes shift.
                    if (bits + (uint)(5984115 / (int)~bits) / (4294967288u + bits) > (uint)(shift & -272776925))
                    {
                        step = 4;
                        break;
                    }

                    seed = -1135504121 * seed;
                    // 0u * bits is always 0, so Done is chosen only when the quotient on the left
                    // is negative.
                    if ((-1265818106 >> shift) / (1592281409 + -(1477952816 == seed ? 1 : 0)) < (int)(0u * bits))
                    {
                        step = Done;
                        break;
                    }

                    seed = -(shift >>> -394263266 % seed % 832055305) - -747002399;
                    step = Dispatch;
                    break;

                case 6:
                    seed = -1992905906 + 1368126223 * (-1616659143 << seed * -289450567);
                    step = 7;
                    break;

                case 7:
                    // pending is the value block 9 reads IBBB3532 from to form second.
                    pending = entry.J12218AC();
                    step = 8;
                    break;

                case 8:
                    if (shift - (int)(2937742357u / ~bits << 3) <= ((int)((uint)(seed > -1170600782 ? 1 : 0) / (uint)shift) ^ 716351807 / seed))
                    {
                        step = 2;
                        break;
                    }

                    shift = (sbyte)(155452 * seed);
                    step = Dispatch;
                    break;

                case 9:
                    // first and second hold the bitwise complements of the two IBBB3532 results
                    // and are combined with | in block 10.
                    first = ~KB89A51C.AE0693AA().IBBB3532();
                    second = ~pending.IBBB3532();
                    low = (byte)(1225069696 + (496380058 >> seed));
                    // The sum wraps to zero only when bits is 581459308, which is 4294967296 -
                    // 3713507988.
                    if (bits + 3713507988u == 0u)
                    {
                        step = 5;
                        break;
                    }

                    seed = (int)((uint)(seed | seed / seed) / ~(4294437378u & 1939094175u / (uint)seed >> seed)) ^ -634902498;
                    step = Dispatch;
                    break;

                case 10:
                    seed = ((int)(low / (uint)shift) & (int)bits >> (int)(bits / 2964556328u)) - 1655744818;
                    // first | second reflects the last values set in block 9. If block 9 has not
                    // run yet, first is the latest D7B97530 value and second is 0.
                    KB89A51C.H80E5739(new BF3E65B1(first | second));
                    if ((uint)(-1908985190 - shift & (sbyte)seed) > (uint)((int)((uint)seed % (uint)(183447742 + -shift)) / (int)~((uint)seed / ~bits)))
                    {
                        step = 7;
                        break;
                    }

                    seed = -209527378 ^ low + -721411012;
                    step = Dispatch;
                    break;
            }
        }

        // Only the Finish exit recomputes seed. A Done exit from block 5 skips it.
        if (step == Finish)
        {
            seed = -517346000 + (int)(3156568478u % (uint)(-(int)((uint)seed % ~bits) - (413338931 < shift ? 1 : 0) / (int)~bits));
        }
    }
}
