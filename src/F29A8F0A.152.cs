public partial class F29A8F0A
{
    /// <summary>
    /// Runs as a state machine. `step` names the block to run next, and `state` is a 16-bit value
    /// that almost every block rewrites. Whenever a block sets step to -1, the dispatcher at case
    /// -1 picks the next block from state modulo 11. The blocks get values through
    /// KB89A51C.AE0693AA and combine their IBBB3532 integers bitwise or by addition. They wrap the
    /// results in BF3E65B1 or IB9D9A21 and pass them to KB89A51C.H80E5739 or L89DBB34. The method
    /// ends only at the return statements in cases 4, 6 and 18.
    /// </summary>
    private void G599601B()
    {
        // These locals are declared outside the loop, so a value set by one block is still there
        // for later blocks on later passes. For example, case 7 reads pending from case 6, and
        // case 8 reads operand from case 6 or 16.
        int left = default, right = default;
        short operand = default;
        byte mix = default;
        F29A8F0A.PEAA23A2 target = default;
        byte scratch = default;
        F29A8F0A.PEAA23A2 created = default, pending = default;
        // Because state is a ushort, every assignment to it is cast back to ushort and keeps only
        // the low 16 bits of the wider int or uint result.
        ushort state = 21261;
        state = (ushort)(state * 2068004603 - 265616797);
        // Starting at -1 sends the first pass through the dispatcher, so the first block depends
        // only on the computed state.
        int step = -1;
        while (true)
        {
            switch (step)
            {
                case -1:
                    // Remainder 0 goes to case 20, which moves straight on to case 0 and fetches
                    // fresh operands. Every other remainder selects one block directly; for
                    // example, remainder 10 selects case 18, which pushes a value and returns.
                    step = (state % 11u) switch
                    {
                        1u => 3,
                        2u => 5,
                        3u => 7,
                        4u => 8,
                        5u => 11,
                        6u => 12,
                        7u => 14,
                        8u => 16,
                        9u => 17,
                        10u => 18,
                        _ => 20
                    };
                    break;
                case 20:
                    // After this recomputation, control goes to case 0 directly instead of through
                    // the dispatcher.
                    state = (ushort)(1127940534 ^ (-1127951159 ^ -1196023619 / state) - ((state | state) >>> (state >> state / state)));
                    step = 0;
                    break;
                case 0:
                {
                    // first holds the earlier of the two fetched values, so right gets the
                    // complement of the earlier value and left the complement of the later one.
                    // Every later combination (|, &, +) is commutative, so this ordering does not
                    // change any combined result.
                    F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
                    left = ~KB89A51C.AE0693AA().IBBB3532();
                    right = ~first.IBBB3532();
                    step = 2;
                    break;
                }
                case 2:
                    // The cast to byte keeps only the low 8 bits, so mix is always in 0..255. Many
                    // later state formulas and branch tests read it.
                    mix = (byte)((int)(state % (uint)~(state >> 23)) & -860739147 * state);
                    state = (ushort)((uint)((mix >>> ~mix) / state) < 948490395u ? 1 : 0);
                    // When this test holds, case 0 runs again and overwrites left and right with
                    // two newly fetched values.
                    if ((uint)(-1364395629 << state >>> 23 ^ 1168163638) % (uint)(-53002 + -(-1564656323 & state)) <= (uint)(state % -1256676855 > (int)(mix % 355818802u) ? 1 : 0))
                    {
                        step = 0;
                        break;
                    }
                    step = -1;
                    break;
                case 3:
                    // By De Morgan, ~a | ~b equals ~(a & b), so created holds the bitwise NAND of
                    // the two fetched integers. For example, a = 12 (1100) and b = 10 (1010) give
                    // ~8.
                    created = new F29A8F0A.BF3E65B1(left | right);
                    step = 4;
                    break;
                case 4:
                    // Taking this branch ends the method with nothing passed on. Otherwise state
                    // is reseeded from mix and goes back through the dispatcher.
                    if ((134469504 >>> (state + 412928690) % mix) / (byte)((state | -567259201) << 6) >= (1765246728 | mix >> mix))
                    {
                        return;
                    }
                    state = mix;
                    mix = (byte)(3238456812u < (uint)(mix ^ 93) % (uint)(mix | -189086533) ? 1 : 0);
                    state = (ushort)((short)(-174953831 | mix) - -12049);
                    step = -1;
                    break;
                case 5:
                {
                    state = (ushort)(38913 ^ state & 619371092);
                    // held keeps the NAND result from case 3 so it can be combined with one more
                    // fetched value. Both operands are complemented again here, ready for case 6.
                    F29A8F0A.PEAA23A2 held = created;
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~held.IBBB3532();
                    state = (ushort)((mix >>> 29) % (79074019 >>> (1712951539 ^ state % state)));
                    // Case 13 takes uncomplemented values and leads to the addition in case 15.
                    // Case 6 builds the NOR instead.
                    if (state < (1519854227 / ~state & mix) >> (-1147460085 ^ state) << 7 % (int)~(mix % (uint)~state))
                    {
                        step = 13;
                        break;
                    }
                    step = 6;
                    break;
                }
                case 6:
                    state = (ushort)((mix % -348379604 % -39511518 == -1162580855 ? 1 : 0) << (mix + (int)(mix % (uint)~state) << (int)((uint)(state - -1843797886) % (uint)~state)));
                    // right and left are already complements, so ~a & ~b here equals ~(a | b), the
                    // bitwise NOR of the underlying values. With a = 12 and b = 10 this gives ~14.
                    pending = new F29A8F0A.BF3E65B1(right & left);
                    // operand is a short from AD004B06.FA8BB421. Case 8 passes it to L89DBB34 and
                    // case 17 looks it up through HD0F6727.
                    operand = AD004B06.FA8BB421();
                    state = (ushort)(state - 1094665801);
                    // From here, control can go back to case 2, go to case 4, return, or fall back
                    // to the dispatcher, depending on the three tests below.
                    if ((uint)(state & 7911) >= (uint)(-1157402061 % (1330388526 % (748473269 & (1185600191 & state)))))
                    {
                        step = 2;
                        break;
                    }
                    state = (ushort)((mix - 1269021241) / ~(state ^ state) % (1223296841 | mix >>> 21 >> (state >>> 11)));
                    if (~mix == 0)
                    {
                        step = 4;
                        break;
                    }
                    state = (ushort)(mix | 212711442);
                    if ((uint)((-980483833 | 1209583248 / ~mix) ^ -1777071819) >= (uint)(-1087981557 - mix))
                    {
                        return;
                    }
                    state = (ushort)(((uint)(mix < -1541805169 ? 1 : 0) < mix ? 1 : 0) - -27525);
                    step = -1;
                    break;
                case 7:
                    state = (ushort)(47122u + (2534135610u & 481189763u % state << (byte)~mix));
                    // pending is only assigned in case 6, so if case 6 has not run yet, target
                    // gets the default value of PEAA23A2.
                    target = pending;
                    mix = (byte)((uint)(state >> 28) / (uint)((-282596452 ^ state) / ~mix));
                    if (state - -230669369 == 0)
                    {
                        step = 10;
                        break;
                    }
                    state = (ushort)((mix | 3480) + 53636);
                    step = -1;
                    break;
                case 8:
                    state = (ushort)(-306201801 ^ 306248923 / ~~~mix >> (int)((uint)(-mix) / (uint)(short)(state ^ mix)));
                    // Passes the short from case 6 or 16 together with the value from case 7 or
                    // 17. The call's result is not used.
                    KB89A51C.L89DBB34(operand, target);
                    state = (ushort)(-108432197 * mix);
                    step = 9;
                    break;
                case 9:
                    // The multiplier is odd, so the wrapped int product is zero exactly when mix
                    // is zero. This test therefore sends control to case 6 for any nonzero mix.
                    if (mix * -1984965193 != 0)
                    {
                        step = 6;
                        break;
                    }
                    step = 10;
                    break;
                case 10:
                    // scratch is truncated to a byte here. Case 11 later reads it as an sbyte.
                    scratch = (byte)(((int)(2167209088u - state) >> 5 | state % (-30278480 / ~(state / ~state))) + 66492443);
                    // Cases 9 and 10 can hand control back and forth to each other until one of
                    // these tests fails.
                    if (((-2003823468 & (2065932967u < mix ? 1 : 0)) << 12) + (int)((uint)(mix >>> state) / 4257087398u) != 0)
                    {
                        step = 9;
                        break;
                    }
                    if ((state < -287206690 ? 1 : 0) / ~((state ^ mix) / ~mix - mix) > mix)
                    {
                        step = 10;
                        break;
                    }
                    state = (ushort)(368446719u / (uint)~mix - 4294904184u);
                    step = -1;
                    break;
                case 11:
                    state = (byte)((uint)(-mix) / state);
                    // created is replaced by an IB9D9A21 built from scratch reread as signed, so
                    // byte values 128..255 become -128..-1; for example, 200 becomes -56.
                    created = new F29A8F0A.IB9D9A21((sbyte)scratch);
                    mix = (byte)((-1824968406 >>> state | 956785085) + (int)((uint)(-2046683466 << mix) % (uint)~state));
                    if ((mix + (uint)~mix % mix) % mix == state)
                    {
                        step = 0;
                        break;
                    }
                    state = (ushort)((uint)(state * mix) % mix);
                    state = (ushort)(953378384 ^ (mix + -1533365860 ^ -1672914611));
                    step = -1;
                    break;
                case 12:
                    state = (ushort)(-(mix > (uint)(state % -1187697372) ? 1 : 0));
                    step = 13;
                    break;
                case 13:
                {
                    F29A8F0A.PEAA23A2 held = created;
                    // Unlike cases 0 and 5, neither value is complemented, so case 15 adds the raw
                    // integers.
                    right = KB89A51C.AE0693AA().IBBB3532();
                    left = held.IBBB3532();
                    state = (ushort)(105272320 << (state - mix ^ -785902702 + mix / -2062669275));
                    // A ushort can never reach 1200445622, so the comparison yields 1. The divisor
                    // is therefore 1 and the expression reduces to mix - state + 6974.
                    state = (ushort)(mix - state / (state < 1200445622 ? 1 : 0) - -6974);
                    step = -1;
                    break;
                }
                case 14:
                    state = (ushort)((sbyte)mix - 117);
                    step = 15;
                    break;
                case 15:
                    // Passes on the sum of right and left. After case 13 this is the sum of the
                    // raw integers; after case 0 or 5 it is the sum of their complements.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right + left));
                    // For any nonzero mix, mix % mix is 0, so the next line's state depends only
                    // on its constants.
                    mix = (byte)((uint)mix % (uint)mix);
                    state = (ushort)(-1770540697 ^ (mix | -1770548232));
                    step = -1;
                    break;
                case 16:
                    state = (ushort)(-1676454860 << state);
                    operand = AD004B06.FA8BB421();
                    if (state + -1 - ((974389272 ^ state) - -1912422872) == 0)
                    {
                        step = 15;
                        break;
                    }
                    state = (ushort)(18335u + 3324069160u / (uint)~(mix % ~(mix % -1942125128)));
                    step = -1;
                    break;
                case 17:
                    state = (ushort)(state - 486771346 * mix + (mix ^ 1108948255) - 1108966590);
                    // Replaces target with the value that HD0F6727 returns for the current
                    // operand, which is the one from case 6 or 16.
                    target = KB89A51C.HD0F6727(operand);
                    if (state < state / (uint)~(state - state) << mix)
                    {
                        step = 2;
                        break;
                    }
                    state = (ushort)(2u / (uint)~(-307049806 % ~mix) - 4294910922u);
                    step = -1;
                    break;
                case 18:
                    state = (ushort)(-1090280416 ^ 1176917808 * state);
                    // Final block. It passes on the J12218AC result of the current target and then
                    // leaves the method.
                    KB89A51C.H80E5739(target.J12218AC());
                    return;
            }
        }
    }

    /// <summary>
    /// Uses the same dispatcher pattern as G599601B, with a uint state taken modulo 10. It fetches
    /// or looks up values and combines pairs as ~a | ~b, i.e. their NAND, into BF3E65B1 values
    /// passed to H80E5739. The byte count, read once in case 20, gates a loop back to case 1 in
    /// case 11. The method returns only from case 9 or case 16.
    /// </summary>
    private void JC3F52AC()
    {
        // These locals persist across passes. count is loaded in case 20, adjusted in case 10 and
        // tested in case 11. slot and entry carry a lookup from case 2 or 7/8 to cases 3 and 9.
        int factor = default;
        short slot = default;
        ushort flag = default;
        F29A8F0A.PEAA23A2 entry = default;
        int upper = default, lower = default;
        uint carry = default;
        sbyte shift = default;
        byte count = default;
        F29A8F0A.PEAA23A2 value = default;
        uint state = 1105292719u;
        int step;
        // With state 1105292719, the quotient is 1, and 1 is less than ~state (3189674576). The
        // else branch therefore runs, and its state * 0u term drops out, leaving state =
        // 721937920. That value modulo 10 is 0, so the first block run is case 20.
        if ((uint)(1470470704 / (int)state) > ~state)
        {
            step = 7;
        }
        else
        {
            state = state * 0u ^ 721937920u;
            step = -1;
        }
        while (true)
        {
            switch (step)
            {
                case -1:
                    step = (state % 10u) switch
                    {
                        1u => 2,
                        2u => 4,
                        3u => 6,
                        4u => 8,
                        5u => 10,
                        6u => 11,
                        7u => 12,
                        8u => 13,
                        9u => 16,
                        _ => 20
                    };
                    break;
                case 20:
                    // Coming from the initial value 721937920, the shift by 16 gives 11015. Adding
                    // 1105281704 restores 1105292719.
                    state = (uint)(((int)state >> 16) - -1105281704);
                    // count is loaded once here. Case 10 may later reduce it, and case 11 checks
                    // whether it has reached zero.
                    count = AD004B06.GE12518A();
                    step = 1;
                    break;
                case 1:
                    // On the first visit state is 1105292719. The shift count 1105292719 & 31 is
                    // 15, so the divisor is ~(1 >>> 15), i.e. uint.MaxValue, and the quotient is
                    // 0. Control therefore reaches the reassignment below, which yields
                    // 3750717731, and modulo 10 that selects case 2.
                    if ((uint)((int)(state - state) % -1756717624 + (int)state) / (uint)~(1 >>> (int)state) != 0u)
                    {
                        step = 9;
                        break;
                    }
                    state = 3750717731u + (0u & (uint)(state > (state | 54205200u) ? 1 : 0) ^ (uint)(-(int)state) / 2092903726u / 788820385u);
                    step = -1;
                    break;
                case 2:
                    // (byte)state keeps the low 8 bits. From 3750717731 those bits are 35, which
                    // again rebuilds 1105292719.
                    state = 1105292684u + ((byte)state - 0u);
                    slot = AD004B06.J72AFA1E();
                    // entry is the value that HD0F6727 returns for the freshly read slot. Cases 3
                    // and 9 read its J12218AC result.
                    entry = KB89A51C.HD0F6727(slot);
                    state = 941699995u >> ~(int)state;
                    if (1290u + state == 0u)
                    {
                        step = 5;
                        break;
                    }
                    step = 3;
                    break;
                case 3:
                    flag = (ushort)((uint)((int)state & -703628774 << (int)state) / (state * (2542169527u & state)) < 2825083984u ? 1 : 0);
                    // value becomes the second operand that case 5 combines with a newly fetched
                    // value.
                    value = entry.J12218AC();
                    // When flag is not below state, control goes straight to case 16, which passes
                    // on the final combination and returns.
                    if (!(flag < (int)state))
                    {
                        step = 16;
                        break;
                    }
                    state = (3526329734u | flag - 403336124u) * 968974685u;
                    state = (1470171804u >> ((int)state >> flag << (int)state & flag)) - 233457142u;
                    step = -1;
                    break;
                case 4:
                    state = 46513587u + (state << 2);
                    step = 5;
                    break;
                case 5:
                {
                    F29A8F0A.PEAA23A2 held = value;
                    // Both operands are complemented so that case 6, 14 or 16 can form their NAND
                    // with a single |.
                    upper = ~KB89A51C.AE0693AA().IBBB3532();
                    lower = ~held.IBBB3532();
                    factor = -303355547 / (int)state;
                    if ((1485881735 == factor >>> (int)state ? 1 : 0) == -~(factor >>> flag))
                    {
                        step = 14;
                        break;
                    }
                    state = ((uint)flag ^ (uint)flag) + 2944928045u ^ ~(uint)flag * 2628719407u ^ 2175428130u;
                    step = -1;
                    break;
                }
                case 6:
                    state = 3240322790u ^ state;
                    // Passes on ~upper-value | ~lower-value, the NAND of whichever pair case 5, 12
                    // or 15 loaded last.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(upper | lower));
                    step = 7;
                    break;
                case 7:
                    slot = AD004B06.J72AFA1E();
                    // shift keeps only the low 8 bits of the shifted state and reads them as
                    // signed. Cases 8, 10, 12 and 365 reuse it.
                    shift = (sbyte)(state << (-147672424 | (int)state >> 16));
                    state = ((2721087550u << (int)state >> ((int)state & -1861558852)) - state ^ (uint)(sbyte)flag) + 2545559926u;
                    step = -1;
                    break;
                case 8:
                    state = (uint)(698355057 ^ ((int)state >> 11) + shift >> (4 >> (int)((uint)factor / 1102198796u)));
                    entry = KB89A51C.HD0F6727(slot);
                    step = 9;
                    break;
                case 9:
                    // Passes on the J12218AC result of the entry looked up in case 2 or 8. The
                    // test below then decides whether the method ends here.
                    KB89A51C.H80E5739(entry.J12218AC());
                    if ((int)((uint)shift % (uint)~shift) / ~(-(shift % (int)state) & flag * 394467489) != 0)
                    {
                        return;
                    }
                    state = (uint)(2063441956 ^ 1683042137 + factor);
                    step = -1;
                    break;
                case 10:
                    state = (3081601035u % state >> (factor == shift ? 1 : 0)) + 444167934u;
                    // Byte arithmetic: the result is cast back to byte, so a reduction past zero
                    // wraps modulo 256 instead of going negative.
                    count = (byte)(count - ((shift & (int)((uint)factor % 2512095292u ^ (968144038u ^ state)) / ~(-1987647598 & shift)) - -1));
                    carry = flag - 2604036232u;
                    state = 1394530496u ^ (uint)(shift + 605037091 >>> (int)(2897224364u / (uint)~shift) < shift ? 1 : 0);
                    step = -1;
                    break;
                case 11:
                {
                    state = (uint)(shift - 775382486 - -1473787425);
                    // count is copied before state changes. Any nonzero count sends control back
                    // to case 1 for another round, and only a zero count falls through to
                    // recompute carry.
                    byte heldCount = count;
                    state ^= 1749138916u;
                    if (heldCount != 0)
                    {
                        step = 1;
                        break;
                    }
                    carry = 2u - (2878480917u - (0u | state / 3139867016u));
                    state = (uint)((factor & flag - factor ^ -1090380908) - -1731859345);
                    step = -1;
                    break;
                }
                case 12:
                {
                    state = 1105292719u ^ (uint)shift / (uint)(-189851382 - flag);
                    // Two fresh values, complemented, replace upper and lower. They are only
                    // combined later, by case 6, 14, 15 or 16.
                    F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
                    upper = ~KB89A51C.AE0693AA().IBBB3532();
                    lower = ~first.IBBB3532();
                    factor = (int)(2978174225u % (uint)(-2060363489 << (-1623512153 >> (int)carry)) % ~carry);
                    if ((short)((uint)shift % 1310238751u + flag) < shift * (int)(2359549314u % (uint)((int)state | factor) % (state + 823756688u / (uint)factor)))
                    {
                        step = 1;
                        break;
                    }
                    flag = (ushort)((uint)(factor / (flag >> factor | 690643246)) / (uint)factor);
                    if ((-1599167558 - flag ^ (int)(carry << 8) % -997255894) >= (sbyte)(short)(-1128869536 % factor))
                    {
                        step = 15;
                        break;
                    }
                    shift = (sbyte)(1 ^ factor);
                    state = (uint)(-shift % shift - 40892348);
                    step = -1;
                    break;
                }
                case 13:
                    state = (uint)(1518870530 - ~((factor | -1500697313) - flag) + 801755277);
                    step = 14;
                    break;
                case 14:
                    // Unlike case 6, the NAND is stored in value rather than passed on, so case 15
                    // can combine it with one more fetched value.
                    value = new F29A8F0A.BF3E65B1(upper | lower);
                    carry = (uint)((int)(flag ^ 27u) >> (int)carry ^ 11268);
                    step = 15;
                    break;
                case 15:
                {
                    // 1771976067 is odd, so the wrapped product is zero only when state is zero.
                    // Case 9 is taken only from that state.
                    if (1771976067u * state == 0u)
                    {
                        step = 9;
                        break;
                    }
                    F29A8F0A.PEAA23A2 held = value;
                    // lower comes from a new fetch and upper from value, so case 16 gives the NAND
                    // of a fetched value and the earlier stored result.
                    lower = ~KB89A51C.AE0693AA().IBBB3532();
                    upper = ~held.IBBB3532();
                    if ((uint)(1033660461 % (int)carry / 1068215324) >= (uint)(-(int)carry % (factor * flag - 11927440)))
                    {
                        step = 3;
                        break;
                    }
                    step = -1;
                    break;
                }
                case 16:
                    // Passes on the last NAND and returns. This and case 9 are the only exits.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(lower | upper));
                    return;
            }
        }
    }

    /// <summary>
    /// Works with one slot and one PEAA23A2 item. A small loop driven by state modulo 3 either
    /// fetches an item through AE0693AA or passes slot and item to L89DBB34. It then derives a new
    /// slot from sign, mask and low, looks it up through HD0F6727 and passes that entry's J12218AC
    /// result to H80E5739.
    /// </summary>
    private void AE9AFF3E()
    {
        sbyte sign = default;
        F29A8F0A.PEAA23A2 item = default;
        uint mask;
        short slot = AD004B06.G3B02E80();
        sbyte low;
        byte state = 29;
        if ((uint)((state << state) * 965890952) <= (uint)(-1153811959 ^ -32274004 << (655272891 & state) ^ ((2979207733u > (uint)(state > 505856661u ? 1 : 0) ? 1 : 0) | -106252369)))
        {
            state = (byte)((int)((uint)((state >> state) * state) / ((uint)(state | 864937600) % 1015951519u)) / (byte)(-1231911516 + state) - -150);
            while (true)
            {
                // Remainder 2 leaves the loop. Remainder 1 passes slot and item on and sets sign.
                // Remainder 0 fetches a new item and rewrites state.
                uint branch = state % 3u;
                if (branch == 2u)
                {
                    break;
                }
                if (branch == 1u)
                {
                    state = (byte)(12578 ^ (state | 12569));
                    // If branch 0 has not run yet, item still holds its default value here.
                    KB89A51C.L89DBB34(slot, item);
                    sign = (sbyte)(-101716242 >>> state ^ -665245187);
                }
                else
                {
                    state = (byte)(-6 << (state > (uint)(~state | -954445395) ? 1 : 0) ^ -25);
                    item = KB89A51C.AE0693AA();
                    low = (sbyte)(~state / ~(state == -133029109 ? 1 : 0) / 1186235813 & (270912043 >>> state & (state + -409372799) / state));
                    state = (byte)((state ^ -1885731028 + (state << state)) + -798623491);
                }
            }
            // The returned value is discarded, so only the call's own effects matter.
            KB89A51C.AE0693AA();
        }
        do
        {
            mask = ~((uint)(-1466618984 + sign) % (uint)sign);
            low = (sbyte)(581724823 >> 356243878 / sign);
        }
        while ((int)(2871880124u % (uint)(-1165331542 * sign >> (int)mask)) > (-21827137 | state));
        low = (sbyte)((uint)~(1193190563 >>> (state < (uint)sign ? 1 : 0)) / (uint)(sign - (low - (state + 37482388))));
        // The new slot is computed from mask, low and sign and replaces the one read at the start.
        slot = (short)((715552291u > (uint)(53715362 | (int)mask + low) ? 1 : 0) - (sign - 1301545619) ^ 1301609828);
        item = KB89A51C.HD0F6727(slot);
        // Passes on the J12218AC result of the entry found for the derived slot.
        KB89A51C.H80E5739(item.J12218AC());
    }

    /// <summary>
    /// A 64-bit variant of the same pattern. It reads pairs of I70C8989 values, keeps their
    /// complements in high and low, and passes on G430389D(high | low), the NAND of the pair, from
    /// cases 30, 13 and 23. It also looks up entries by a short slot and passes on their J12218AC
    /// results. A byte count loop links cases 10 and 4, and the method returns only from case 6 or
    /// 24.
    /// </summary>
    private void I7AD8EB5()
    {
        uint mask = default;
        short marker = default, slot = default;
        F29A8F0A.PEAA23A2 entry = default;
        byte count = default;
        F29A8F0A.PEAA23A2 copy = default;
        // high holds the complement of the later fetch and low the complement of the earlier one.
        // Because | is commutative, the order does not affect the combined result.
        F29A8F0A.PEAA23A2 first = KB89A51C.AE0693AA();
        long high = ~KB89A51C.AE0693AA().I70C8989();
        long low = ~first.I70C8989();
        uint state = 3862952870u;
        int step = -1;
        // With state 3862952870, the left side works out to 432014426 and (ushort)state is 64422.
        // The test fails, step stays -1, and 3862952870 modulo 14 is 0, so case 30 runs first and
        // passes on the NAND of the two initial values.
        if ((uint)(-((int)(state % state + state) | (int)state / 2097688478)) <= (ushort)state)
        {
            step = 17;
        }
        while (true)
        {
            switch (step)
            {
                case -1:
                    step = (state % 14u) switch
                    {
                        1u => 1,
                        2u => 3,
                        3u => 5,
                        4u => 7,
                        5u => 9,
                        6u => 10,
                        7u => 11,
                        8u => 13,
                        9u => 14,
                        10u => 15,
                        11u => 19,
                        12u => 22,
                        13u => 24,
                        _ => 30
                    };
                    break;
                case 30:
                    KB89A51C.H80E5739(new F29A8F0A.G430389D(high | low));
                    // ~x != 0 holds for every x except uint.MaxValue, so case 2 follows unless the
                    // bracketed sum is exactly that value.
                    if (~(state + 2570204544u / (state ^ 3334386957u)) != 0u)
                    {
                        step = 2;
                        break;
                    }
                    mask = (uint)~((int)(state >> 27) / ((int)state >> (int)state) >> (int)state);
                    state = (uint)(((int)(state | state) >> (int)(state - (state + 2377945783u)) / (int)(1762177208u + state & 344764296u)) + -658937427);
                    step = -1;
                    break;
                case 1:
                    state = ~(338094728u * (state ^ (uint)((int)state > (int)state ? 1 : 0))) ^ 2981655681u;
                    step = 16;
                    break;
                case 2:
                    if (state == 0u)
                    {
                        step = 6;
                        break;
                    }
                    state = (((state | state) ^ 4121066284u) + state ^ 370289334u) - 3904439646u;
                    step = -1;
                    break;
                case 3:
                    state = ((456426901u - state) * (uint)((int)(state & 1720932792u) % 146183311) << (-1390231289 * (int)state & -561180622) * ((int)state - ((int)state + 1334729617))) + 943192998u;
                    // count is read here and tested through heldCount in case 10.
                    count = AD004B06.L4353F8E();
                    step = 4;
                    break;
                case 4:
                    if (1748961715u % (uint)(-(int)state) > state - ~(state - 1530021147u + ~state))
                    {
                        step = 23;
                        break;
                    }
                    // When case 10 jumped here, this subtraction cancels its += 437844513 and
                    // restores the state case 10 had before the add.
                    state -= 437844513u;
                    state = (state | state / 2425356946u) - 2879127282u;
                    step = -1;
                    break;
                case 5:
                    state = (uint)(-289588169 >> (int)state) * ((uint)((int)state % -349362034) / ~state) ^ 3425108357u;
                    step = 6;
                    break;
                case 6:
                    // slot feeds the HD0F6727 lookups in cases 8 and 16.
                    slot = AD004B06.FA8BB421();
                    mask = (uint)(-(int)state << ~(int)state);
                    if (2791307456u / state * 2393940002u > (state | 1348024263u) - 3412124516u)
                    {
                        return;
                    }
                    state = 1169753344u + 2730483878u / mask;
                    step = -1;
                    break;
                case 7:
                    state = 3425108356u ^ state / state;
                    step = 8;
                    break;
                case 8:
                    entry = KB89A51C.HD0F6727(slot);
                    // The J12218AC result of the same entry is passed on once, and again on every
                    // repetition the condition allows.
                    do
                    {
                        KB89A51C.H80E5739(entry.J12218AC());
                    }
                    while ((int)(state % (uint)(1505427252 / (int)mask % -888217413)) == (-(int)mask - (int)mask / (int)mask) * (int)mask);
                    state = (uint)(227133987 / (int)(4255542205u + (mask << 6)) + -2096003176);
                    step = -1;
                    break;
                case 9:
                    state = (mask << (598855206 & (int)state)) % state - 1623684840u;
                    // The uint result is cast to byte, so count wraps modulo 256.
                    count = (byte)(count - (mask & (uint)(-(int)mask) ^ 67108865u));
                    mask = (uint)~((int)(mask << (int)mask | 798768676u) % (int)~mask);
                    if ((-1339660785 << -(int)state) + (int)mask == 0)
                    {
                        step = 20;
                        break;
                    }
                    state = (uint)(891912096 + (545407234 >> 501035401 / ((int)state % 1690492481)));
                    step = -1;
                    break;
                case 10:
                {
                    state = (byte)((int)((uint)((int)mask % (int)state) % 2460631691u) < -827289336 ? 1 : 0) - 869858939u;
                    // The count is checked before state is touched again. A nonzero count goes to
                    // case 4, which first tests state and then undoes the addition on the next
                    // line.
                    byte heldCount = count;
                    state += 437844513u;
                    if (heldCount != 0)
                    {
                        step = 4;
                        break;
                    }
                    state = mask / 3186905241u & (ushort)mask;
                    state = (state << 1) - 1607284585u;
                    step = -1;
                    break;
                }
                case 11:
                    state = 4294967264u + (mask >> (int)state);
                    step = 12;
                    break;
                case 12:
                {
                    // Reloads both operands from two new fetches, complemented as at the start of
                    // the method.
                    F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
                    high = ~KB89A51C.AE0693AA().I70C8989();
                    low = ~top.I70C8989();
                    if ((uint)(sbyte)(mask - mask * mask) < (uint)~(-1241163858 >>> (int)state))
                    {
                        step = 8;
                        break;
                    }
                    state = (mask ^ 913811812u) - 23901085u;
                    step = -1;
                    break;
                }
                case 13:
                    state = (uint)((int)(mask / mask | mask) / (int)(mask - 3070404621u));
                    // Passes on the NAND of the current high and low values before state is
                    // recomputed from mask.
                    KB89A51C.H80E5739(new F29A8F0A.G430389D(high | low));
                    state = mask - 835640224u;
                    state = (2360251661u ^ mask) + 73654629u;
                    step = -1;
                    break;
                case 14:
                    state = (896537410u ^ mask) + 3112244130u;
                    slot = AD004B06.FA8BB421();
                    mask = (uint)(-(short)state) ^ (4028629797u | 2881031200u ^ state);
                    state = (uint)(-975956158 % (int)~(state / mask)) / (uint)(((int)state >> 13 << (int)(mask % 2349480219u)) + -574800379) - 3318557950u;
                    step = -1;
                    break;
                case 15:
                    state = (uint)(-560667077 + (int)mask % -1);
                    step = 16;
                    break;
                case 16:
                    entry = KB89A51C.HD0F6727(slot);
                    step = 17;
                    break;
                case 17:
                    // While this shift is zero, control returns to case 16 and repeats the lookup
                    // with the same slot.
                    if (mask << (int)mask == 0u)
                    {
                        step = 16;
                        break;
                    }
                    step = 18;
                    break;
                case 18:
                    // Values of mask at or above -13621491 go straight to case 21, which consumes
                    // copy.
                    if (!((int)mask < -13621491))
                    {
                        step = 21;
                        break;
                    }
                    marker = (short)(ushort)(((uint)((int)state / 495445690) < state ? 1 : 0) - -248005620);
                    if (((uint)marker % state * (uint)(4170450356u > (uint)marker ? 1 : 0) | state) << (state > (uint)marker ? 1 : 0) == 0u)
                    {
                        step = 17;
                        break;
                    }
                    state = 867094841u + (uint)(marker ^ marker / 1153218727) / (2768897203u % (3954867513u + state));
                    step = -1;
                    break;
                case 19:
                    state = 2769837989u + ((uint)(-(int)mask ^ 23209) ^ state);
                    step = 20;
                    break;
                case 20:
                    // copy is the J12218AC result that case 21 combines with a newly fetched
                    // value.
                    copy = entry.J12218AC();
                    // marker keeps the low 16 bits of state reread as a signed short. Cases 21 to
                    // 24 then mix it back into state.
                    marker = (short)(ushort)state;
                    if (state * 3476868148u <= (uint)(588146057 / (1999962780 << (int)mask)))
                    {
                        step = 12;
                        break;
                    }
                    step = 21;
                    break;
                case 21:
                {
                    F29A8F0A.PEAA23A2 held = copy;
                    low = ~KB89A51C.AE0693AA().I70C8989();
                    // high comes from copy and low from a new fetch, so case 23 passes on their
                    // NAND.
                    high = ~held.I70C8989();
                    state = (uint)marker / mask % ~((uint)(-619061704 >> (int)(state + mask)) / (uint)~(marker / marker >> (marker & 632929972)));
                    state = (uint)(marker & 1673445285) * (1938487998u << (int)mask | (uint)marker * (mask >> marker)) - 1019952138u;
                    step = -1;
                    break;
                }
                case 22:
                    state = mask * (957366704u & (uint)marker + state) - 2088710047u;
                    step = 23;
                    break;
                case 23:
                    // The operands appear as low | high, but | is commutative, so the value equals
                    // G430389D(high | low).
                    KB89A51C.H80E5739(new F29A8F0A.G430389D(low | high));
                    if (marker - -895787588 == 0)
                    {
                        step = 18;
                        break;
                    }
                    state = (uint)(1366769318 + (971733336 - (marker + 204400170) >> (848514209 << marker)));
                    step = -1;
                    break;
                case 24:
                    // Final block. It updates state and returns without passing anything to
                    // H80E5739.
                    state = ((uint)(marker | 135916432) - mask >> 321484695 / ~(-(int)mask / (int)state)) + 4294612739u;
                    return;
            }
        }
    }
}
