public partial class F29A8F0A
{
    private void IF04F78D()
    {
        // These locals are declared outside both loops so that a value read in one case (index,
        // value, count) is still there when a later case uses it.
        short index = default;
        PEAA23A2 value = default;
        int count = default;
        // Every selector, flag and small value below is derived from this seed, so changing it
        // changes which cases run and in what order.
        uint key = 3u;
        while (true)
        {
            sbyte selector = (sbyte)(-(-(int)key) - (int)key / (-259740364 % (int)key));
            // 3 * 553742849 = 1661228547, and its negation as uint is 2633738749; OR with 3 | 6 =
            // 7 sets the two low bits to give 2633738751, and XOR with the equal constant leaves
            // flag = 0.
            byte flag = (byte)(2633738751u ^ (key | (uint)selector | (uint)(-(int)(key * 553742849u))));
            // With selector 6, 2501128736 / 6 = 416854789, whose low three bits are 101, so AND 6
            // gives 4 and the negation stores small = -4.
            sbyte small = (sbyte)(-(byte)((int)(2501128736u / (uint)selector) & selector));
            // 3 | 49 = 51 and 1 - 51 = -50; 1666965504 has a zero low byte and -50 has every
            // higher bit set, so the AND keeps 1666965504, and subtracting 1666965483 gives 21,
            // which selects case 0 because 21 % 7 = 0.
            selector = (sbyte)((1666965504 & (782351243 > (int)key ? 1 : 0) - ((byte)key | 49)) - 1666965483);
            // Cases 2 and 3 set restart to leave the inner loop, so the outer loop recomputes
            // selector, flag and small from whatever key holds at that point.
            bool restart = false;
            while (!restart)
            {
                // Selector is an sbyte, so a negative value is first widened to its
                // two's-complement uint; for example -40 becomes 4294967256, which is 6 mod 7.
                switch ((uint)selector % 7u)
                {
                    case 0:
                        selector = (sbyte)((1546817468 % small * 1613809158 >>> (small ^ (int)((3031048894u | key) % 2134828940u))) - -6);
                        KB89A51C.H80E5739(new LFA9FE92(flag));
                        // The low byte of 2750030961 is 113, and 113 ^ 3 = 114, so small is 114
                        // from here on in the traced run.
                        small = (sbyte)(key ^ 2750030961u);
                        // 101395243 & 3 = 3, and 3 - 4294967256 wraps to 43, which selects case 1
                        // because 43 % 7 = 1.
                        selector = (sbyte)((101395243u & key) - 4294967256u);
                        break;
                    case 1:
                        selector = (sbyte)(((-1123791984 & small) * 1210729986 << (3643777562u < 3835127048u % (uint)small ? 1 : 0)) + 2103156710);
                        // The index read here is what case 2 later uses to load value.
                        index = AD004B06.FA8BB421();
                        // (3 | 1276588698) / 1493403582 is 0, and ~0 as int is -1, giving
                        // 73789514; (1326268829 ^ 6) = 1326268827 divided by ~(-1187805270 << 3) =
                        // 912507567 gives 1, so key becomes 73789514.
                        key = (uint)(-73789514 / (int)~((key | 1276588698u) / 1493403582u) / (int)((uint)(1326268829 ^ selector) / (uint)~(-1187805270 << (int)key)));
                        // This test decides whether count is read at once (true) or value is
                        // loaded and passed on first by going through cases 2, 3 and 4.
                        if ((uint)((358038081 ^ selector) * -1456548966) > (uint)(small & -1986949966 ^ -2037885894 | (int)((uint)selector % ((uint)small / (uint)small) | 4087960764u)))
                        {
                            count = AD004B06.B60820A5();
                            selector = (sbyte)(-2052195920 >> (1 | (byte)(small - selector)));
                            // key ^ 3987786938 is larger than key 73789514, so the quotient is 0
                            // and selector becomes 47; since 47 % 7 = 5, case 5 runs next.
                            selector = (sbyte)(key / (key ^ 3987786938u) + 47u);
                            break;
                        }
                        // -2142690312 * 6 wraps to 28760016, and XOR with 28760025 flips only the
                        // low bits to give 9, so case 2 runs next because 9 % 7 = 2.
                        selector = (sbyte)(28760025 ^ -2142690312 * selector);
                        break;
                    case 2:
                        // key ^ (key | 87428922) keeps only the bits of 87428922 that key lacks;
                        // key 73789514 has bit 26 set, so the shift gives 0 and 0 - 4294967290
                        // wraps to 6.
                        selector = (sbyte)(((key ^ (key | 87428922u)) >> 26) - 4294967290u);
                        // Loads the value at the index read in case 1; case 3 depends on it.
                        value = KB89A51C.HD0F6727(index);
                        // When this holds, the restart re-enters the outer loop, which derives a
                        // new selector from key = 73789514 instead of going on to case 3.
                        if ((uint)(4294967226u > (uint)(-62 ^ ((int)(key - 914597262u) ^ (-1288190323 | small))) ? 1 : 0) < (uint)((int)((uint)((int)~key / 1354411938) / (uint)((int)key % selector ^ selector)) / (-1413942633 - (839734541 >>> selector) >> (-small ^ (int)key))))
                        {
                            restart = true;
                            break;
                        }
                        // The constants cancel to small - 90, so small = 114 gives 24, and 24 % 7
                        // = 3 leads to case 3.
                        selector = (sbyte)(1644819173 + (small - 1644819263));
                        break;
                    case 3:
                        selector = (sbyte)((-1110839920 & selector) + -10);
                        // Relies on value having been set by case 2 during this run.
                        KB89A51C.H80E5739(value.J12218AC());
                        // key | 3139799334 read as int is negative and far larger than 114 in
                        // magnitude, so the remainder is just 114.
                        selector = (sbyte)(small % (int)(key | 3139799334u));
                        // -small as uint is 4294967182, which exceeds 278395808, so the quotient
                        // is 0 and ~0 as int is -1; -1 shifted right stays -1, so with small = 114
                        // no restart occurs.
                        if ((int)~(278395808u / (uint)(-small)) >> ~(int)key == 0)
                        {
                            restart = true;
                            break;
                        }
                        // key is non-negative, so the masked sum is too, and the comparison yields
                        // 1; 73789514 / 1 - 73789482 = 32, and 32 % 7 = 4 selects case 4.
                        selector = (sbyte)((int)key / ((-853325276 + selector & (int)key) > -104 ? 1 : 0) + -73789482);
                        break;
                    case 4:
                        selector = (sbyte)((uint)selector / 1555157250u - 4294967182u);
                        // This count read is the one case 5 uses when the path came through case 2
                        // and 3.
                        count = AD004B06.B60820A5();
                        selector = (sbyte)(-2052195920 >> (1 | (byte)(small - selector)));
                        selector = (sbyte)(key / (key ^ 3987786938u) + 47u);
                        break;
                    case 5:
                        selector = (sbyte)(-1158177035 + (selector - -1158176948));
                        // The body runs at least once; with small = 114, key = 73789514 and
                        // selector = -40, key % -40 is 34, 114 % 34 is 12 and -40 / 3407000 is 0,
                        // so 12 > 114 fails and the call runs exactly once.
                        do
                        {
                            // count comes from whichever of case 1 or case 4 ran last.
                            KB89A51C.H80E5739(new D6292AA6(I6BBFA37(count)));
                        }
                        while (small % ((int)key % selector) + selector / (388398010 / small) > small);
                        break;
                    case 6:
                        // This return is the only way out of both loops.
                        return;
                }
            }
        }
    }

    /// <summary>
    /// Steps through a state machine on label: label 0 chooses the next case by looking up targets
    /// with key mod 45, and each other case does one step, then sets key and label. The steps read
    /// values through KB89A51C.AE0693AA and combine the complements of their IBBB3532 results into
    /// a BF3E65B1 passed to H80E5739. They also load and store values by index with HD0F6727 and
    /// L89DBB34, and read index and counter from AD004B06. The method returns only from cases 7,
    /// 11, 55 and 79.
    /// </summary>
    private void K6B09B38()
    {
        int[] targets = { 81, 3, 5, 6, 7, 8, 9, 14, 15, 17, 19, 20, 21, 23, 24, 26, 29, 31, 32, 33, 37, 38, 40, 41, 43, 46, 49, 50, 51, 52, 53, 54, 56, 58, 60, 62, 66, 68, 69, 70, 71, 72, 75, 76, 79 };
        // first and second hold bitwise complements of IBBB3532 results, and counter is a byte
        // count read from AD004B06 that some cases decrement and others test through pending.
        int first = default, second = default;
        sbyte small = default;
        short index = default;
        uint mix = default;
        PEAA23A2 value = default;
        byte counter = default;
        PEAA23A2 result = default;
        PEAA23A2 top = default;
        byte pending = default;
        int label;
        int key = 1047483;
        // 1047483 ^ 1866972119 is not zero, so with this seed key becomes 121378680 and the run
        // starts at label 0.
        if ((key ^ 1866972119) == 0)
        {
            label = 12;
        }
        else
        {
            key += 120331197;
            label = 0;
        }
        while (true)
        {
            switch (label)
            {
                case 0:
                    // The uint cast makes a negative key index by its unsigned value; 121378680 is
                    // divisible by both 5 and 9, so the first lookup picks targets[0] = 81.
                    label = targets[(uint)key % 45u];
                    break;
                case 81:
                    // ~121378680 is -121378681, and adding 122426164 restores key to 1047483.
                    key = ~key + 122426164;
                    label = 1;
                    break;
                case 1:
                    // first comes from the second AE0693AA call and second from the first; the
                    // order does not matter, since the two are only ever combined with | or &.
                    top = KB89A51C.AE0693AA();
                    first = ~KB89A51C.AE0693AA().IBBB3532();
                    second = ~top.IBBB3532();
                    // 1047483 & 31 is 27, and 1610612736 >> 27 = 12, so the quotient is 87290; the
                    // divisor (key ^ -2026492109) * key wraps to -292055208, which is larger in
                    // magnitude, so key = 87290.
                    key = (int)((uint)key / (uint)(1610612736 >> key)) % ((key ^ -2026492109) * key);
                    label = 2;
                    break;
                case 2:
                    // 967248899 and 87290 share bits 16, 10 and 1, so this test fails for the
                    // traced key.
                    if ((967248899 & key) == 0)
                    {
                        label = 11;
                        break;
                    }
                    // (byte)87290 is 250 and 252001952 % 250 = 202; the shift count reduces to 26,
                    // giving 0, so key = -434575335, whose unsigned value 3860391961 is 1 mod 45,
                    // leading to targets[1] = 3.
                    key = -434575335 ^ (int)(252001952u % (byte)key) >> (int)((uint)key / ((uint)key / (uint)key));
                    label = 0;
                    break;
                case 3:
                    // From key = -434575335 this yields 87290 again.
                    key = 1711214588 + (-2145702633 - key);
                    // By De Morgan's law ~a | ~b equals ~(a & b); for a = 12 and b = 10, -13 | -11
                    // = -9 = ~8.
                    result = new BF3E65B1(first | second);
                    // ~87290 is -87291, so the test fails and case 4 follows.
                    if (1647665321 < ~key)
                    {
                        label = 67;
                        break;
                    }
                    label = 4;
                    break;
                case 4:
                    // ~(key ^ key) is uint.MaxValue, so the quotient is 0 and mix equals key,
                    // 87290 in the trace.
                    mix = (uint)key + 2300060434u / (uint)~(key ^ key);
                    // mix - 3937128582 wraps to 357926004, so mix divided by it is 0 and 0 % (a
                    // nonzero value) is 0; 0 ^ 65534 cast to short gives index = -2.
                    index = (short)((int)(mix / (mix - 3937128582u) % ~((uint)((int)mix | key) / (3827183145u ^ mix) >> key % 1436369215)) ^ 65534);
                    // key & ~key is always 0, and ~0 is -1, so this is -523419403, whose low byte
                    // 245 makes small = -11.
                    small = (sbyte)(523419403 / ~((key & ~key) << (key & -2138056780 | -1053386222 + (int)mix)));
                    if (-479993658 >> small >> key <= (int)(mix * 3324755337u))
                    {
                        label = 11;
                        break;
                    }
                    key = (key + 613692314 & -1180692836) + (-1540593729 >> (key << (int)mix + 2014164119)) ^ -670878653;
                    label = 0;
                    break;
                case 5:
                    key = (int)(~mix % 798971264u) / key + 87290;
                    value = result;
                    if ((1731160206 >>> small >>> 7 >>> 17) * (int)mix != 0)
                    {
                        label = 57;
                        break;
                    }
                    key = ((int)mix ^ 2049168189) + -997304002;
                    label = 0;
                    break;
                case 6:
                    // ~small & small is always 0, so key becomes 87290 whenever small is nonzero.
                    key = (~small & small) % small + 87290;
                    // Stores value at the current index; case 39 makes the same call.
                    KB89A51C.L89DBB34(index, value);
                    if ((-1768931807 >> (int)(mix % ((uint)small / 1955408958u))) / (int)(1474462315u ^ 1898086305u - mix) == 0)
                    {
                        label = 48;
                        break;
                    }
                    key = ((int)(mix % (uint)key) >>> key | small) ^ -1644214945;
                    label = 0;
                    break;
                case 7:
                    key = (-81 << (int)mix) + 1140937978;
                    KB89A51C.AE0693AA();
                    if (((uint)(-1819891268 >> key >> key) < 772996286u ? 1 : 0) - key == 0)
                    {
                        return;
                    }
                    key = 143810859 + small / (int)~((uint)key % (uint)(small >>> small) >> (short)key);
                    label = 0;
                    break;
                case 8:
                    key = 87240 + ((1813000112 ^ key | (small >>> (int)mix) - ((int)mix | small)) >>> (int)((uint)~(key * key) % (uint)(sbyte)key));
                    // index is refreshed from AD004B06 here and in cases 19, 37, 48 and 67.
                    index = AD004B06.D9859B23();
                    key = (2014550308 & (-1061585743 | (int)mix & key)) - (((-1029259488 | key) & (int)mix % -2121646580) >> (1351639451 >> small | ~small));
                    if (~((int)mix - key + 23683) >>> ((1671107477u > (uint)small ? 1 : 0) >>> small) == (int)((uint)(-(key - (int)mix)) / (uint)~(key & key >> small)))
                    {
                        label = 22;
                        break;
                    }
                    key = -362452603 ^ (int)mix / (small >> -1355996915 / small + -1224497520);
                    label = 0;
                    break;
                case 9:
                    key = (3 << ((int)(76546994u % (uint)key) >> 27) + 428832306) - -1074075675;
                    label = 10;
                    break;
                case 10:
                    // Loads the value at index for later cases such as 39, 12 and 77.
                    value = KB89A51C.HD0F6727(index);
                    small = (sbyte)((int)(mix / 130042904u) ^ ~key);
                    if (~(small >> 16 >>> (int)mix - -key) == 0)
                    {
                        label = 39;
                        break;
                    }
                    label = 11;
                    break;
                case 11:
                    if ((uint)(-574632793 - key << (int)(1016566819u / (uint)(-1609427553 / (int)mix))) < (uint)(-643120213 ^ key))
                    {
                        return;
                    }
                    label = 12;
                    break;
                case 12:
                    // result is what cases 14 and 59 use as top and what case 3 replaces.
                    result = value.J12218AC();
                    label = 13;
                    break;
                case 13:
                    mix = (uint)(1302370998 ^ small | -key);
                    if (((short)mix << (int)((mix ^ 1594267196u) % 2326396298u)) % (-173053508 / (int)(4265548988u & mix) + -927693402) > (int)(mix >> (sbyte)(1311522749 + (int)mix * key)))
                    {
                        label = 2;
                        break;
                    }
                    if ((small & (int)(mix & 2449523774u)) >> (((int)mix | (short)key) >>> 2) == 0)
                    {
                        label = 78;
                        break;
                    }
                    key = -(-1372820224 ^ small ^ key) + -1310633075;
                    label = 0;
                    break;
                case 14:
                    key = key - (key - 806595228 >>> -241792197 - (int)mix) - 1494023828;
                    // Unlike case 1, top here is result, so only one value is read through
                    // AE0693AA.
                    top = result;
                    second = ~KB89A51C.AE0693AA().IBBB3532();
                    first = ~top.IBBB3532();
                    KB89A51C.H80E5739(new BF3E65B1(second | first));
                    if ((uint)~((int)mix & small) / 3835387061u == 0u)
                    {
                        label = 16;
                        break;
                    }
                    small = (sbyte)((int)(2177438838u * (1580959893u / (uint)(key + -902768105))) >> (-37518 >>> key ^ small));
                    key = ((int)mix | 1998428855) - -1544646077;
                    label = 0;
                    break;
                case 15:
                    key = (-1381694808 & 54288646 << 494410952 - (-1675620736 >>> key)) - 1290725477;
                    label = 77;
                    break;
                case 16:
                    // The arithmetic shift is done on the signed value, and the ushort cast then
                    // keeps only its low 16 bits.
                    mix = (ushort)((int)mix >> 4);
                    if ((uint)((int)(3459812233u | mix % 336677640u) / small) % (uint)(sbyte)(747070094u > mix ? 1 : 0) != 0u)
                    {
                        label = 35;
                        break;
                    }
                    key = 566956625 ^ ((int)(905997486u | mix) % (int)mix ^ (int)mix) * key;
                    label = 0;
                    break;
                case 17:
                    key = ((565292730 ^ (small ^ 511835281) >> (int)mix) << (~key ^ -525305936 >> (int)mix)) - 846794725;
                    // counter is read here and in cases 27, 35, 46 and 64, and cases 25, 32, 52
                    // and 70 test it through pending.
                    counter = AD004B06.K117B20B();
                    label = 18;
                    break;
                case 18:
                    mix = (uint)(((int)(1937928450u % (uint)small) > 21641 ? 1 : 0) / (-182173891 | small));
                    key = ((int)mix < 303178129 ? 1 : 0) + -241913092;
                    label = 0;
                    break;
                case 19:
                    key = 1074862107 + (int)((mix & 1319980343u / ~mix) * (1831833229u / (uint)(-1558276801 * (key * -855356798))));
                    index = AD004B06.D9859B23();
                    small = (sbyte)(short)(small >>> 10);
                    key = 1831007171 + (small & -315156171) % (int)~mix;
                    label = 0;
                    break;
                case 20:
                    key = 817390610 ^ 1890155529 + (int)mix;
                    value = KB89A51C.HD0F6727(index);
                    mix = (ushort)key;
                    if (-(small >> key > -408081738 ? 1 : 0) == 0)
                    {
                        label = 61;
                        break;
                    }
                    key = (int)mix / -(int)(2224149764u % (uint)(key & small)) ^ -1013100499;
                    label = 0;
                    break;
                case 21:
                    key = -64923389 + ((int)mix << (int)(3502022848u / (uint)small)) - -1139779325;
                    label = 22;
                    break;
                case 22:
                    KB89A51C.H80E5739(value.J12218AC());
                    mix = (uint)(-945604351 % (int)mix >> (int)(0u % (uint)((key >>> 22) * -424930138)));
                    key = 1858039484 + (int)(3407132211u % (uint)(1275752855 | (ushort)small));
                    label = 0;
                    break;
                case 23:
                    key = 755029320 + ((int)((uint)key % mix) - -1901207010 ^ key % key);
                    // The byte cast makes the decrement wrap modulo 256.
                    counter = (byte)(counter - ((2753597487u ^ mix) + 2753600926u));
                    mix = (uint)(small | -167351214);
                    key = 1611832321 ^ (int)mix - ((int)mix ^ small >> 30) + key;
                    label = 0;
                    break;
                case 24:
                    key = (int)mix % (small + (int)mix) ^ -1074862108;
                    label = 25;
                    break;
                case 25:
                    pending = counter;
                    // These XORs undo themselves when applied twice, so going around the counter
                    // loop back to this case flips small and mix between two values.
                    small ^= 27;
                    mix ^= 4294902144u;
                    // A nonzero counter sends control back to case 18, so counter decides whether
                    // this part repeats.
                    if (pending != 0)
                    {
                        label = 18;
                        break;
                    }
                    if ((uint)(-(int)mix) >= (uint)(189 >> (int)(4183935698u / (mix % 2922351899u) % 1103250u)))
                    {
                        label = 27;
                        break;
                    }
                    key = 3171983 & ((key > 1653530754 ? 1 : 0) - -1180560729) % (key - small);
                    key = ((key ^ -1986506947) % key << 6) - 1578918797;
                    label = 0;
                    break;
                case 26:
                    key = ((int)((byte)mix % (uint)((int)mix + small)) & 25223202) >>> 25 ^ 1074862107;
                    label = 59;
                    break;
                case 27:
                    counter = AD004B06.K117B20B();
                    label = 28;
                    break;
                case 28:
                    if ((uint)((278174103 | small) >>> 25 & (small | -1844270033)) % (uint)(small >>> (int)mix) != 0u)
                    {
                        label = 73;
                        break;
                    }
                    if ((small >> 15 < small ? 1 : 0) >= (int)mix)
                    {
                        label = 61;
                        break;
                    }
                    key = -1970795850 ^ (int)(mix / (uint)~~(small >> 11));
                    label = 0;
                    break;
                case 29:
                    key = (key | -79) - -1074862180;
                    top = KB89A51C.AE0693AA();
                    second = ~KB89A51C.AE0693AA().IBBB3532();
                    first = ~top.IBBB3532();
                    label = 30;
                    break;
                case 30:
                    // ~a & ~b equals ~(a | b); for a = 12 and b = 10, -13 & -11 = -15 = ~14.
                    KB89A51C.H80E5739(new BF3E65B1(second & first));
                    key = small >>> (int)mix | 337486851;
                    key = (1388991089 & (int)((uint)key % 4088547864u)) >>> (-(-small) >> key - key) ^ -1306690898;
                    label = 0;
                    break;
                case 31:
                    key = (47933 >>> (-651036738 & -(small ^ key))) - -337486851;
                    counter = (byte)(counter - ((uint)((uint)((key + 26502184) % (int)mix) > mix ? 1 : 0) ^ 1u));
                    key = (int)(mix % (uint)small) * ((key ^ small) / -2009292032) - ((int)(mix | (uint)small % (uint)small) + -key);
                    key = ~(3032333 * (key << 26)) * ((1041217823 << small) / (key & key - -1497885801)) ^ -1894986875;
                    label = 0;
                    break;
                case 32:
                    key = 366797220 ^ (key & -1675148770) >>> small;
                    pending = counter;
                    key += 737440407;
                    // Same counter test as case 25, but the nonzero branch goes to case 28.
                    if (pending != 0)
                    {
                        label = 28;
                        break;
                    }
                    if ((key ^ 1168735489) * ((int)((uint)small / 1429009698u) * (key - (int)mix) & (int)mix) != 0)
                    {
                        label = 35;
                        break;
                    }
                    mix = (uint)small;
                    key = (~(930207347 << ((int)mix >> 1)) / (int)((uint)key / 11u) > 534091132 ? 1 : 0) + -1196466267;
                    label = 0;
                    break;
                case 33:
                    key = -1063812313 ^ (-2121918171 & key) - key % 1980657541 % (int)(mix & mix) >>> 0;
                    label = 25;
                    break;
                case 35:
                    counter = AD004B06.K117B20B();
                    label = 36;
                    break;
                case 36:
                    if ((ushort)~(small | -239700828) == 0)
                    {
                        label = 13;
                        break;
                    }
                    if ((ushort)(1262241294u > (uint)key ? 1 : 0) == (1578510122 >> key << 23 & (269750276 & (key | (int)mix)) << small))
                    {
                        label = 48;
                        break;
                    }
                    key = (866767439 | key) - 1480059458;
                    label = 0;
                    break;
                case 37:
                    key = 305761547 * ((ushort)(-key) * 4117432) - 568696221;
                    index = AD004B06.D9859B23();
                    if (1134639918 / (ushort)key < (small + 2 > (int)mix ? 1 : 0))
                    {
                        label = 25;
                        break;
                    }
                    key = 956693658 ^ (int)mix & 336073143;
                    label = 0;
                    break;
                case 38:
                    key = (ushort)(small >> (int)(2846053252u * mix) / (key << 26)) - -1074796599;
                    value = KB89A51C.AE0693AA();
                    label = 39;
                    break;
                case 39:
                    KB89A51C.L89DBB34(index, value);
                    if ((uint)(small % -2045607778 >>> 0) < (uint)((976514202 ^ small) - small))
                    {
                        label = 18;
                        break;
                    }
                    key = ((277192766 + small) / -206196940 << 7) - -1981360185;
                    label = 0;
                    break;
                case 40:
                    key = ~(-765849513 - (byte)small) + 309012367;
                    counter = (byte)(counter - (-8962263 + (key << (-1315572733 << key / 1589164312 * ((int)mix + 1066453565)))));
                    if ((int)(622768909u * mix) > key >> (int)(220650429u / (mix | 2401409069u)) >>> small * 1469178640)
                    {
                        label = 57;
                        break;
                    }
                    key = 61913163 ^ -(-784530928 >> key + 565933584);
                    label = 0;
                    break;
                case 41:
                    key = (int)(0u / (uint)~(-283849156 << (int)mix)) - -1074862107;
                    label = 42;
                    break;
                case 42:
                    // A nonzero counter loops back to case 36, which may reach case 48 or 13
                    // before returning here.
                    if (counter != 0)
                    {
                        label = 36;
                        break;
                    }
                    if (~((int)((uint)key / mix) & small) != (small == ~key ? 1 : 0) << (int)((uint)(-1325015269 % small) % (uint)(key << 2)))
                    {
                        label = 45;
                        break;
                    }
                    mix = 18u / (uint)key / 1535938324u;
                    key = (small | -497913675) ^ -187607539;
                    label = 0;
                    break;
                case 43:
                    key = -1158090430 - (small + key) % -1750244574 ^ -270835843;
                    label = 57;
                    break;
                case 45:
                    if (small + small >> (int)mix == -(-301313779 >> ((int)mix | small)))
                    {
                        label = 77;
                        break;
                    }
                    key = -((int)((uint)key / (uint)small * (ushort)mix) / -small) ^ 1371147685;
                    label = 0;
                    break;
                case 46:
                    key = 296424894 ^ key;
                    counter = AD004B06.K117B20B();
                    label = 47;
                    break;
                case 47:
                    small = (sbyte)((int)(mix >> (int)((uint)small % (1605071643u & mix))) + (ushort)((uint)small % 4264562494u) / (key / key));
                    label = 48;
                    break;
                case 48:
                    index = AD004B06.D9859B23();
                    if ((395735575 ^ small | -1977315296) == 0)
                    {
                        label = 28;
                        break;
                    }
                    key = key / ~(key | -1229396221 + small) - 1240002416;
                    label = 0;
                    break;
                case 49:
                    key = (short)(1115996198 ^ (small | 1612027838)) ^ 1074866051;
                    // The body runs at least once, and because index does not change inside it,
                    // every pass loads the same slot.
                    do
                    {
                        value = KB89A51C.HD0F6727(index);
                        key = 396298896 + small;
                    }
                    while ((small & -1604987297) == 0);
                    key = (-1758920830 | (int)((uint)(-small) / (uint)small)) ^ 1830045855;
                    label = 0;
                    break;
                case 50:
                    key = 396316575 ^ (int)((uint)small % mix);
                    KB89A51C.H80E5739(value.J12218AC());
                    // A zero low byte in small sends control back to case 1, which reads two new
                    // values through AE0693AA.
                    if ((byte)small == 0)
                    {
                        label = 1;
                        break;
                    }
                    key = (int)mix - -934438987;
                    label = 0;
                    break;
                case 51:
                    key = 396298806 + (int)((uint)((1309175722 >>> ((int)mix | 1069245)) % 589302187) / (587649695u | (uint)key / mix));
                    counter = (byte)(counter - (141992 ^ ~(1483157707 << (-542332511 ^ (int)(mix + mix))) % (key >>> 11 | (int)(mix % (uint)small))));
                    key = -13226181 > (int)((uint)key % 658396062u) ? 1 : 0;
                    key = 344428319 + (small >>> 17 << key) / (int)mix;
                    label = 0;
                    break;
                case 52:
                    key = ((int)mix ^ -1601219932 | key) * 947295218 + -177950158;
                    pending = counter;
                    // Same self-undoing XOR pattern as case 25, with a different mask for small
                    // and with key instead of mix.
                    small ^= 66;
                    key ^= 1074862107;
                    if (pending != 0)
                    {
                        label = 47;
                        break;
                    }
                    if (key / (small | -945061741 & key) == 0)
                    {
                        label = 16;
                        break;
                    }
                    key = (int)((uint)(key >>> (int)mix) / (uint)(small << (small << 1034262551 + key))) - -1259634720;
                    label = 0;
                    break;
                case 53:
                    key = (sbyte)(key | -681607168) + 1074862075;
                    top = KB89A51C.AE0693AA();
                    first = ~KB89A51C.AE0693AA().IBBB3532();
                    second = ~top.IBBB3532();
                    key = -177295510 % (int)~(mix + 19486894u << (int)mix & mix >> 17);
                    if (!((int)((uint)((int)mix < 1924615719 ? 1 : 0) % 3994453045u | mix) > key))
                    {
                        label = 48;
                        break;
                    }
                    key = ~(sbyte)(mix % (uint)~(key < -114384381 ? 1 : 0)) + 791260224;
                    label = 0;
                    break;
                case 54:
                    key = 4169664 ^ (int)(mix + mix) << 5;
                    KB89A51C.H80E5739(new BF3E65B1(first & second));
                    if ((sbyte)(-1934283840 % (-72384705 >> (key ^ -608742369))) != 0)
                    {
                        label = 13;
                        break;
                    }
                    label = 55;
                    break;
                case 55:
                    mix = (uint)key;
                    key = ((short)key | -115319367 ^ (int)mix) ^ (int)mix;
                    index = (short)(-785426033 * small - 517026910);
                    if (!((uint)(5 << (key << 9)) < (uint)key % ~(3398916269u & mix << 17)))
                    {
                        return;
                    }
                    key = (int)(32685u / (uint)((short)key + (-1860726244 >> small >>> 25))) - 659465685;
                    label = 0;
                    break;
                case 56:
                    key = ((int)mix | -314968546) ^ 337226663;
                    value = KB89A51C.HD0F6727(index);
                    small = (sbyte)(small << (int)(591172899u % ~mix) & (short)mix - small % small);
                    result = value.J12218AC();
                    mix = 261382069u >> (key & (int)mix) % ~(small << small | small ^ small);
                    if (key / key == 0)
                    {
                        label = 30;
                        break;
                    }
                    label = 57;
                    break;
                case 57:
                    mix = 2126084372u + mix | (uint)(small & 647615651 >> (-1602163296 >> (int)mix));
                    if ((1042992424u + mix) * 174u >= ~((uint)(key / key) / 2618618032u))
                    {
                        label = 4;
                        break;
                    }
                    if ((key & 1992492128) == 0)
                    {
                        label = 10;
                        break;
                    }
                    // small * 0 is 0, so key = 2140188023 + 86821420, which wraps to -2067957853;
                    // its unsigned value 2227009443 is 33 mod 45, so the next case is targets[33]
                    // = 58.
                    key = 2140188023 + ((ushort)(small * 0) + 86821420);
                    label = 0;
                    break;
                case 58:
                    key = small - 514012148 - -398692781;
                    label = 59;
                    break;
                case 59:
                    top = result;
                    first = ~KB89A51C.AE0693AA().IBBB3532();
                    second = ~top.IBBB3532();
                    mix = (uint)(2 & small);
                    key = 1670459659 + (0 + (-(small / key) >>> 0));
                    label = 0;
                    break;
                case 60:
                    key = (key / 1394966952 >>> (int)mix << 0) - 115319368;
                    label = 61;
                    break;
                case 61:
                    // Passes on ~(a & b) built from first and second as set by the last case that
                    // filled them.
                    KB89A51C.H80E5739(new BF3E65B1(first | second));
                    if (((uint)(small >> (int)mix >> 14) < 2889109380u ? 1 : 0) % (1858055584 - (1343114931 >> small)) != 0)
                    {
                        label = 64;
                        break;
                    }
                    // key * 0 is 0, so small is reset to 0 here.
                    small = (sbyte)(short)(key * 0);
                    key = 251958 + -(-971718601 * key - small / 1950107196) - 1578978612;
                    label = 0;
                    break;
                case 62:
                    key = -450856001 % key + 335536634;
                    label = 78;
                    break;
                case 64:
                    counter = AD004B06.K117B20B();
                    label = 65;
                    break;
                case 65:
                    small = (sbyte)((small >>> 22 >>> key) % -(-(-30690373 << small)));
                    small = (sbyte)(580997285 % (int)~mix - 0 + (int)((uint)small % (uint)((uint)small < 2396835197u ? 1 : 0)));
                    key = ((int)(0u % (ushort)~key) >> small) - 1498626355;
                    label = 0;
                    break;
                case 66:
                    key = -115319367 ^ small;
                    label = 67;
                    break;
                case 67:
                    index = AD004B06.D9859B23();
                    value = KB89A51C.HD0F6727(index);
                    key = 10 / -(key - -1516613736) + (int)mix;
                    if ((uint)((mix | 61198381u) * 369802524u * 4068510485u == 44349715u ? 1 : 0) >= (uint)(0 | -(key + (int)(3398643644u % ~mix))))
                    {
                        label = 74;
                        break;
                    }
                    key = 1672969283 ^ -1937156336 - key;
                    label = 0;
                    break;
                case 68:
                    key = -501728618 + (key >>> 3);
                    KB89A51C.H80E5739(value.J12218AC());
                    key = small >>> (byte)key;
                    key = -1316629724 + (int)((uint)(-1044543202 - small >> 0 ^ -1708431723 & small) % 2267016708u);
                    label = 0;
                    break;
                case 69:
                    key = (int)((uint)(small ^ key ^ 690303154) % (uint)~(2070601642 % (int)~mix)) ^ -989438324;
                    counter = (byte)(counter - (((2829197103u >> key + (int)mix | (uint)(766540437 > (small ^ key) ? 1 : 0)) ^ 4212799107u) - 1404578219u));
                    mix = (uint)(-1847419904 >> ((int)((uint)small / 337302296u) >> 18) >> (int)(4121418129u % (uint)~small) / ~((int)mix % ~small % (int)~(606608681u & mix)));
                    key = 1479924804 + -small;
                    label = 0;
                    break;
                case 70:
                    key = (int)(1074829346u / (uint)key) > key + (int)mix ? 1 : 0;
                    pending = counter;
                    key ^= -115319367;
                    mix ^= 4294910917u;
                    if (pending != 0)
                    {
                        label = 65;
                        break;
                    }
                    mix = 3088804795u << 1764535600 * (int)mix;
                    if ((uint)(small | (int)mix) % mix << ~key << (~(int)mix ^ 47862) > (uint)((sbyte)key >>> 0))
                    {
                        label = 2;
                        break;
                    }
                    key = (int)((uint)(-(2017000487 & (mix < (uint)small ? 1 : 0))) / (uint)((int)mix - ~(key << 7))) + 68910925;
                    label = 0;
                    break;
                case 71:
                    key = -802401737 - (1695873081 - (key & 1812811935) == (int)mix * (783259958 / (int)mix) ? 1 : 0) - -687082370;
                    top = KB89A51C.AE0693AA();
                    second = ~KB89A51C.AE0693AA().IBBB3532();
                    first = ~top.IBBB3532();
                    small = (sbyte)~((int)mix & -(int)mix);
                    key = 1878819049 ^ -657796526 % (int)(658323516u % (2643446300u * mix) % (uint)((key ^ (int)mix) << 0));
                    label = 0;
                    break;
                case 72:
                    key = -115319365 + ((int)((uint)(((uint)small < (uint)key ? 1 : 0) ^ -986957267) % (uint)~(-227107116 > 1586581255 * small ? 1 : 0)) >> (sbyte)(small + 129309471));
                    label = 73;
                    break;
                case 73:
                    // Passes on ~(a | b); first and second must already have been set by case 1,
                    // 29, 53, 59 or 71.
                    KB89A51C.H80E5739(new BF3E65B1(second & first));
                    label = 74;
                    break;
                case 74:
                    key = key - -(small << (int)mix) - (1197219542 >> (-417701877 >> (int)(mix / 4212660115u)));
                    mix = (uint)((int)((byte)small % (mix << (int)mix & mix)) / ((int)(2844350743u & 3735309109u / mix) % -86910899));
                    // index is derived from small alone, so with small = 0 it becomes 65814, which
                    // the short cast wraps to 278.
                    index = (short)(small * 141 - -65814);
                    key = (int)mix - -1895211373 >> small >>> (-417845211 >> 1947750066 / (int)(mix | mix));
                    key = ((int)((uint)~((int)mix - small) % (uint)~key) << (1530249000 << (short)(2073415190 >>> small))) + 942734264;
                    label = 0;
                    break;
                case 75:
                    // key ^ 144681395 ^ key reduces to 144681395, and negating it and XORing with
                    // -144681395 gives key = 0.
                    key = -(key ^ 144681395 ^ key) ^ -144681395;
                    value = KB89A51C.HD0F6727(index);
                    // 0 & small is 0, so mix is reset to 0 and the shift term on the next line
                    // adds nothing.
                    mix = (uint)(0 & small);
                    // The compound shift widens small to int, shifts by small & 31 and narrows
                    // back to sbyte.
                    small >>= small + ((int)mix >> 31);
                    if ((uint)small % (uint)(-683979882 - (-1237868384 << small << key)) == 0u)
                    {
                        label = 67;
                        break;
                    }
                    key = 1458447827 ^ small;
                    label = 0;
                    break;
                case 76:
                    key = (int)(1151633424u / ~(2280716992u % (uint)(-small))) / (int)~((uint)(378034749 + key == 1904944168 ? 1 : 0) % 2073733126u);
                    label = 77;
                    break;
                case 77:
                    result = value.J12218AC();
                    label = 78;
                    break;
                case 78:
                    // For this range of operands any int % -1 is 0, so the branch to case 55 is
                    // taken only when key + 301904578 is 0, that is, key = -301904578.
                    if ((uint)(((int)mix / -38222958 + 313492896) % -1) >= (uint)(key - -301904578))
                    {
                        label = 55;
                        break;
                    }
                    if ((small | 243923215 | small % (small - (int)mix - -1457759318)) == 0)
                    {
                        label = 42;
                        break;
                    }
                    top = result;
                    second = ~KB89A51C.AE0693AA().IBBB3532();
                    first = ~top.IBBB3532();
                    // Same pattern as case 14: top is result, and only one new value is read.
                    KB89A51C.H80E5739(new BF3E65B1(second | first));
                    if ((uint)(small ^ 778528) > ~((2763767092u - mix) * (mix * 4060956347u)))
                    {
                        label = 57;
                        break;
                    }
                    key += -1321494377;
                    label = 0;
                    break;
                case 79:
                    key = (9 ^ key) + 1321494370;
                    return;
            }
        }
    }
}
