public partial class F29A8F0A
{
    /// <summary>
    /// Instruction handler that runs as a state machine over 32-bit values read with IBBB3532 and
    /// pushed back as BF3E65B1. `step` selects the next case and `key` is recomputed along the way
    /// to choose later steps. All byte, ushort and uint arithmetic here is unchecked and wraps, and
    /// the case bodies depend on that wrapping.
    /// </summary>
    private void N134AF11()
    {
        int left = 0;
        uint mix = 0;
        int right = 0;
        short index = 0;
        byte seed = 0;
        ushort aux = 0, salt = 0;
        PEAA23A2 item = default;
        byte count = 0;
        PEAA23A2 copy = default;
        byte key = 0;
        // Dispatch table for case 0. It has 23 entries, and `key % 23u` always yields an index
        // from 0 to 22, so the lookup cannot go out of range for any byte key.
        int[] targets = { 44, 1, 2, 5, 7, 9, 13, 15, 17, 20, 22, 23, 24, 27, 28, 29, 30, 32, 34, 36, 40, 41, 43 };
        // `key` is still 0 at this point, so the product is 0 and execution always begins at case
        // 0. Case 0 then reads `targets[0]`, so the first real step is case 44.
        int step = 1928807247 * key != 0 ? 11 : 0;
        while (true)
        {
            switch (step)
            {
                case 0:
                    // This is the only dispatch point. Every case that sets `step = 0` comes back
                    // here, so the byte left in `key` decides where execution goes next.
                    step = targets[key % 23u];
                    continue;
                case 44:
                {
                    // The order of the two reads matters. `top` is taken first and the second
                    // value read lands in `left`, so swapping these calls would swap the operands.
                    PEAA23A2 top = KB89A51C.AE0693AA();
                    // Both operands are stored complemented. Case 1 then pushes `left & right`,
                    // which is `~a & ~b`, the same as NOT (a OR b). For example, a = 0b1100 and b
                    // = 0b1010 leave the low bits 0001.
                    left = ~KB89A51C.AE0693AA().IBBB3532();
                    right = ~top.IBBB3532();
                    // With `key` still 0, `key >> key` is 0, so `seed` starts at 0 on the first
                    // pass.
                    seed = (byte)(key >> key);
                    key = (byte)((~(-978538751 >>> key & 0) > -1121697392 ? 1 : 0) + 46);
                    step = 0;
                    continue;
                }
                case 1:
                    key = (byte)((uint)(-1196660676 - key) % 3414455064u < (uint)(-(seed * key)) ? 1 : 0);
                    // This pushes the combined result of the two values read in case 44, or in
                    // case 21 if that case ran last.
                    KB89A51C.H80E5739(new BF3E65B1(left & right));
                    if (key <= (uint)(-key))
                    {
                        step = 4;
                        continue;
                    }
                    aux = (ushort)(~(-283012459 + (seed >>> 15)) + 1234548918 % ~(-250399960 % ~(seed << key)));
                    key = (byte)(~((key == seed ? 1 : 0) % ~seed >>> (key & 1435295423 + key)) - -164);
                    step = 0;
                    continue;
                case 2:
                    key = (byte)(-163 ^ -key);
                    step = 37;
                    continue;
                case 4:
                    // `seed` is widened into `mix` so that later steps can fold it into 32-bit
                    // expressions.
                    mix = seed;
                    key = (byte)(-532435644 + (seed ^ 532435785));
                    step = 0;
                    continue;
                case 5:
                    key = (byte)(2107889334 / ~(seed >> (867616063 ^ seed)) * (int)(mix / ~mix | 565026278u) + -354515580);
                    // `count` is a byte read from AD004B06. Case 16 counts it down, and the path
                    // loops back to case 6 while it is non-zero.
                    count = AD004B06.PB8154AE();
                    step = 6;
                    continue;
                case 6:
                    salt = (ushort)((uint)(seed + seed) % 288879392u - (4022810587u - 540841636u % ~mix & seed));
                    if (-133 - (int)mix * (1698435845 & key) == 0)
                    {
                        step = 42;
                        continue;
                    }
                    // `index` selects the local slot that case 7 and case 16 read through
                    // HD0F6727.
                    index = AD004B06.H3AEFF83();
                    mix = (uint)(short)~key;
                    key = (byte)((seed << 13 & seed & 3311662) - -119);
                    step = 0;
                    continue;
                case 7:
                    key = (byte)((uint)(-seed) > (uint)((1983821477 << (689422385u > seed ? 1 : 0)) * 1998747631) ? 1 : 0);
                    item = KB89A51C.HD0F6727(index);
                    step = 8;
                    continue;
                case 8:
                    if ((salt >> (int)(salt / 228530357u / 707450910u)) - (int)(4290590056u | mix) == 0)
                    {
                        step = 16;
                        continue;
                    }
                    seed = (byte)(-1610683949 & -(-2094859114 | seed / ~seed));
                    key = (byte)(key + key / 1090855729u - 4294967130u);
                    step = 0;
                    continue;
                case 9:
                    key = (byte)(-267314976 ^ seed + -267315042);
                    // J12218AC is called on the item loaded from the slot, and its result is kept
                    // in `copy`. Case 11 then combines that result with the value on top of the
                    // stack.
                    copy = item.J12218AC();
                    step = 11;
                    continue;
                case 11:
                {
                    PEAA23A2 held = copy;
                    // Both operands are complemented again. Case 12 pushes `right | left`, which
                    // is `~a | ~b`, the same as NOT (a AND b). For example, a = 0b1100 and b =
                    // 0b1010 give low bits 0111.
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~held.IBBB3532();
                    step = 12;
                    continue;
                }
                case 12:
                    KB89A51C.H80E5739(new BF3E65B1(right | left));
                    key = (byte)((uint)~seed % ((2359790142u ^ mix >> 5) << 31));
                    key = (byte)(((int)(2084321969u ^ mix) - key % ~salt >> ((int)mix >> salt)) - -168);
                    step = 0;
                    continue;
                case 13:
                    key = (byte)(158 ^ key % seed % 246219706 << (731531812 & seed));
                    step = 14;
                    continue;
                case 14:
                    index = AD004B06.H3AEFF83();
                    if ((-1173280255 < (salt % (int)mix | -1271106887) ? 1 : 0) >>> 17 != 0)
                    {
                        step = 12;
                        continue;
                    }
                    key = (byte)(salt - -168);
                    step = 0;
                    continue;
                case 15:
                    key = (byte)(1199934988 ^ key ^ 1199935001);
                    step = 16;
                    continue;
                case 16:
                {
                    // The slot at `index` is read again. The J12218AC result of that item is
                    // pushed, so each pass of the count loop adds one value to the stack.
                    item = KB89A51C.HD0F6727(index);
                    KB89A51C.H80E5739(item.J12218AC());
                    // `count` is lowered by `188 ^ key`, and the result wraps as a byte. The
                    // remaining value decides whether the loop goes back to case 6 or continues to
                    // case 18.
                    count = (byte)(count - (188u ^ key));
                    byte remaining = count;
                    // `key`, `seed` and `mix` are adjusted together here. The follow-up steps
                    // depend on the combined values rather than on any single one of them.
                    key -= 189;
                    seed -= 66;
                    // For a uint, subtracting uint.MaxValue wraps to the same result as adding 1.
                    // For example, mix = 5 becomes 6.
                    mix -= uint.MaxValue;
                    if (remaining != 0)
                    {
                        step = 6;
                        continue;
                    }
                    if ((1068431295 | key) != 0)
                    {
                        step = 18;
                        continue;
                    }
                    // The constant OR in the condition above is never zero, so the branch to case
                    // 18 is always taken and this line cannot be reached.
                    salt = (ushort)(0 + key);
                    key = (byte)(4294967287u ^ ~mix);
                    step = 0;
                    continue;
                }
                case 17:
                    key = (byte)(4294967288u + (key % (uint)(573073821 / (int)~mix) & 983731245u) * (uint)((uint)~key > (uint)((sbyte)salt >> -(int)mix) ? 1 : 0));
                    step = 33;
                    continue;
                case 18:
                    count = AD004B06.PB8154AE();
                    step = 19;
                    continue;
                case 19:
                    key = (byte)(~-(seed << (int)mix) * (int)(~mix - (uint)(-seed) / 3087763841u));
                    key = (byte)(salt - 1612352262);
                    key = (byte)(-671782912 + seed ^ -671782765);
                    step = 0;
                    continue;
                case 20:
                    key = (byte)(250 ^ ((uint)(-516374367 >>> (int)((seed + mix) % 3888162018u)) < 3087906944u ? 1 : 0));
                    step = 21;
                    continue;
                case 21:
                {
                    PEAA23A2 peek = KB89A51C.AE0693AA();
                    // This repeats the operand read from case 44. The complemented pair is later
                    // pushed as `right | left` by case 22.
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~peek.IBBB3532();
                    if ((int)(mix | 2100321921u) <= -(int)(1102524838u + mix | mix))
                    {
                        step = 19;
                        continue;
                    }
                    key = (byte)(148u ^ (ushort)mix / (uint)~salt);
                    step = 0;
                    continue;
                }
                case 22:
                    key = (byte)(((uint)(-1668427976 >> salt) % ~((mix & mix) % 2821386252u) << ((int)mix << seed << 4)) - 2626539070u);
                    KB89A51C.H80E5739(new BF3E65B1(right | left));
                    if (356278818u / (uint)~salt / (uint)((483528234 ^ salt) >> 10) != 0u)
                    {
                        step = 21;
                        continue;
                    }
                    key = (byte)(172u ^ mix);
                    step = 0;
                    continue;
                case 23:
                    key = (byte)(-seed - (int)((mix - seed / 3408861886u) % (uint)~(key / 649200302)) - -250);
                    count = (byte)(count - ((mix >> 0) % (uint)~seed - uint.MaxValue));
                    aux = (ushort)((byte)(29004681 ^ salt << 25) >>> key / (key - 1544133806) + ~~salt);
                    if (((-685365360 | salt) >>> (1671450015 >>> aux) | 840109460 << salt >> key) + -1815009539 == 0)
                    {
                        step = 11;
                        continue;
                    }
                    key = (byte)(((-1348649950 ^ (key & aux) % (int)~mix) & (int)(4127667186u | (uint)(sbyte)mix % (931656614u / key))) - -1509609611);
                    step = 0;
                    continue;
                case 24:
                    key = (byte)(-53126 + (53376 >> ((int)mix >>> aux)));
                    step = 25;
                    continue;
                case 25:
                {
                    // A byte copy of `count` is taken before `key` is adjusted. A non-zero count
                    // sends execution back to case 19, which recomputes `key`.
                    byte pending = count;
                    key -= 250;
                    if (pending != 0)
                    {
                        step = 19;
                        continue;
                    }
                    aux = (ushort)((uint)(1 + aux % aux) % aux / (uint)~(salt % 891145119 / ((aux ^ salt) * -1524914279)));
                    salt = (ushort)((-912813180 & seed | -251134283) << (int)mix >>> (1378566199u % (uint)~aux % (uint)~salt == 2606187090u ? 1 : 0));
                    step = 26;
                    continue;
                }
                case 26:
                    // For example, aux = 0 gives 287094309 - 287028775 = 65536, and the cast to
                    // short wraps that to 0.
                    index = (short)(287094309 + aux - 287028775);
                    mix = (uint)(-(int)((uint)seed >> 31));
                    key = (byte)(-15331 + (salt & 1002257553));
                    step = 0;
                    continue;
                case 27:
                    key = (byte)(key + -174);
                    // The value taken here becomes the `item` that case 28 stores into the slot at
                    // `index` through L89DBB34.
                    item = KB89A51C.AE0693AA();
                    aux = (ushort)(mix * aux - (2433260854u - mix) % (uint)(key ^ 1715074490));
                    key = (byte)(74 + (-(sbyte)aux - salt / (-1464441428 | key - -1522893426)));
                    step = 0;
                    continue;
                case 28:
                    key = (byte)((int)(1284227870u * (mix % (uint)(-300473085 & salt))) >> (byte)mix);
                    // This is the store half of the handler. The value taken in case 27 is written
                    // into the local slot chosen by `index`.
                    KB89A51C.L89DBB34(index, item);
                    if ((-2009572323 & -(int)mix) - 45380133 == 0)
                    {
                        step = 35;
                        continue;
                    }
                    key = (byte)(-702745970 / (key | aux) - ((1327169947 == key ? 1 : 0) | 1185197700) + 1185228888);
                    step = 0;
                    continue;
                case 29:
                    key = (byte)(((int)(aux | mix) ^ (aux | 1654279736)) << 21 & seed % (seed + 596350127) + (seed >>> (int)(4061745797u / ~mix)));
                    // The value returned here is discarded. The call only takes its effect on the
                    // evaluation stack.
                    KB89A51C.AE0693AA();
                    key = (byte)(107499896 / (int)~mix * -36);
                    if ((mix & 52u) != 0u)
                    {
                        step = 38;
                        continue;
                    }
                    key = (byte)((~key / 2005000473 * -(int)(3020595206u | mix) ^ 1815399590) - 1815399551);
                    step = 0;
                    continue;
                case 30:
                    key = (byte)(((277674175 ^ seed + salt) >> 6) - (key >>> (int)mix) + -4337425);
                    index = AD004B06.H3AEFF83();
                    item = KB89A51C.HD0F6727(index);
                    step = 31;
                    continue;
                case 31:
                    if ((uint)(-1473716473 & ((int)((uint)seed / (uint)salt & key) | salt * seed)) >= (uint)(((uint)(0 >>> salt) < key ? 1 : 0) - salt))
                    {
                        step = 14;
                        continue;
                    }
                    aux = (ushort)((uint)((-2145990991 + seed) * (7 << (int)mix)) / aux);
                    if (mix / 152415666u + 4294967216u + 1905855522u << (int)((uint)(mix > (uint)(short)mix ? 1 : 0) / (uint)(202429617u < (uint)(aux | 889292721) ? 1 : 0)) == 0u)
                    {
                        step = 8;
                        continue;
                    }
                    step = 0;
                    continue;
                case 32:
                    copy = item.J12218AC();
                    step = 33;
                    continue;
                case 33:
                    mix = ~~mix;
                    if ((int)(mix - 1082646660u - 1074493624u) >> (976356629 - seed) / ~(1287007778 << aux << salt) == 0)
                    {
                        step = 37;
                        continue;
                    }
                    if (aux < (int)(mix & 2446791872u))
                    {
                        step = 31;
                        continue;
                    }
                    key = (byte)(622091306u / (uint)(-1682914912 >> (int)((uint)(seed / salt) % 1614277816u)) + 41u);
                    step = 0;
                    continue;
                case 34:
                    key = (byte)(-364 + (1233963302 >>> -(-salt)));
                    step = 35;
                    continue;
                case 35:
                {
                    PEAA23A2 stored = copy;
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~stored.IBBB3532();
                    // `mix * 133u` wraps in 32 bits, and only its low byte is kept in `seed`.
                    seed = (byte)(mix * 133u);
                    key = (byte)(581230723 ^ (581181099 ^ salt));
                    step = 0;
                    continue;
                }
                case 36:
                    key = (byte)(salt * 163577856 - 1690304288);
                    KB89A51C.H80E5739(new BF3E65B1(right | left));
                    step = 37;
                    continue;
                case 37:
                    seed = (byte)(-972392907 - (aux & seed) * (-1752443112 >>> salt) >>> (key & aux));
                    if (~-aux == 0)
                    {
                        step = 39;
                        continue;
                    }
                    step = 38;
                    continue;
                case 38:
                    seed = (byte)(mix ^ 3719754901u);
                    step = 39;
                    continue;
                case 39:
                    seed = (byte)(-((int)mix >> (seed & seed)) * (int)(seed / (uint)(371062542 + seed)));
                    index = (short)(~(int)(mix / 156u) ^ -65535);
                    key = (byte)(-(mix / (uint)(1117345440 ^ salt) > 4170374700u ? 1 : 0));
                    // Every operand in this condition comes from the scrambled state, so the
                    // branch only decides the next step and does not affect the pushed values.
                    if ((ushort)mix % (uint)(87491213 % salt) < (12169631u / (uint)~seed >> 11) / uint.MaxValue >> ((1921329306 << key) / ~(-2137781997 % ~key) & (int)(mix % (uint)~seed)))
                    {
                        step = 18;
                        continue;
                    }
                    key = (byte)(20 ^ (salt | seed << 14) >>> ((1804972953 >> key) * -939066578 ^ (int)(1343471774u / ~mix % salt)));
                    step = 0;
                    continue;
                case 40:
                    key = (byte)(seed - 694136941 - -694136941);
                    item = KB89A51C.HD0F6727(index);
                    key = (byte)(((uint)~aux < (uint)(-509043778 >>> seed | 179212171) ? 1 : 0) >> 23);
                    if (salt / ~(957642160 | salt) * seed != 0)
                    {
                        step = 25;
                        continue;
                    }
                    key = (byte)(44 ^ (int)(3106074276u / ~(mix & 3484997781u) << 14) / -salt);
                    step = 0;
                    continue;
                case 41:
                    key = (byte)((491784681 >>> (key | (-2027157744 < aux ? 1 : 0))) + -60032);
                    // The J12218AC value of the loaded item is pushed, which matches the load in
                    // case 16.
                    KB89A51C.H80E5739(item.J12218AC());
                    key = (byte)(4u + mix);
                    if ((int)(4003128840u | (uint)(-(int)mix) / (uint)~(2888895034u < seed ? 1 : 0) << key) > ((uint)((1387872009 & seed) >>> key) > (uint)(1361949850u > aux ? 1 : 0) ? 1 : 0))
                    {
                        step = 26;
                        continue;
                    }
                    step = 42;
                    continue;
                case 42:
                    seed = (byte)(key / 1001070255);
                    aux = (ushort)(aux ^ -1014118653);
                    index = (short)(99329 + (-(int)(3282734494u % (uint)(key + aux)) | -(seed + salt & 1578095898 / key)));
                    // The slot number here is computed from the running state rather than read
                    // from AD004B06.
                    item = KB89A51C.HD0F6727(index);
                    KB89A51C.H80E5739(item.J12218AC());
                    if (salt / (int)~mix / 1711427860 % 2123048454 != 0)
                    {
                        step = 12;
                        continue;
                    }
                    key = (byte)(-((key >>> key) % 1425410021 >> 12) - -137);
                    step = 0;
                    continue;
                case 43:
                    key = (byte)((uint)(((-1029709040 ^ seed) >> aux) * (-893793245 << key)) % (byte)(-209455440 < (seed ^ aux) ? 1 : 0) ^ 4u);
                    // This is the only exit from the loop. The value assigned to `key` just before
                    // returning is never read.
                    return;
            }
        }
    }

    /// <summary>
    /// Reads the top value and pushes its AC13D431 result. It then reads an operand from AD004B06
    /// and pushes a D6292AA6 built from I6BBFA37 of that operand.
    /// </summary>
    private void PF8D5908()
    {
        byte unit;
        PEAA23A2 top;
        int operand;
        do
        {
            top = KB89A51C.AE0693AA();
            // `unit` is reset to 1 on every pass. The `if` and `while` conditions depend only on
            // constants and `unit`, so their result is the same on every pass.
            unit = 1;
            if ((uint)((1850696781 ^ 2017368765 * unit << 19) + (unit & 933232640) * 1052233478) <= (uint)((-889014629 & unit) + (int)((uint)(1445871362 * unit) / unit) < (int)((uint)(unit == unit ? 1 : 0) % 422172940u - unit) ? 1 : 0))
            {
                // Taking this exit skips the push of AC13D431 and the read of the operand.
                return;
            }
            KB89A51C.H80E5739(top.AC13D431());
            // `operand` must be assigned inside the loop, because the push after the loop reads
            // it.
            operand = AD004B06.B60820A5();
        }
        while ((int)(unit / (3794779284u / (uint)~(unit >>> 24) - 1114321098u)) >= (int)((uint)(unit | 1737634827 / unit) % 1080217073u));
        // The final push happens only after the loop has ended and left `operand` set.
        KB89A51C.H80E5739(new D6292AA6(I6BBFA37(operand)));
    }

    /// <summary>
    /// The 64-bit counterpart of N134AF11. Values are read with I70C8989 into `long` operands and
    /// pushed back as G430389D, and `key` is a uint selector.
    /// </summary>
    private void OD8A3195()
    {
        short index = 0;
        PEAA23A2 item = default;
        uint mix = 0;
        long left = 0, right = 0;
        byte count = 0;
        PEAA23A2 result = default;
        uint key = 0;
        // This table has 28 entries, and case 1 indexes it with `key % 28u`, which always stays
        // within 0 to 27.
        uint[] targets = { 53, 4, 8, 10, 14, 16, 17, 18, 20, 22, 25, 26, 28, 29, 30, 31, 33, 36, 37, 40, 42, 43, 45, 46, 47, 48, 50, 51 };
        uint step = 0;
        while (true)
        {
            switch (step)
            {
                case 0:
                    // `step` starts at 0, so this fixed seed is always the first value `key`
                    // takes. Everything case 1 picks later is derived from it.
                    key = 3550243380u;
                    if (~((int)key - (278171905 >> ((int)key >>> 28))) <= ((int)key & 524135720 / (int)key) * ((int)(key & 1402920075u) / (1866254907 / (int)key) % 1608701334))
                    {
                        step = 9;
                        continue;
                    }
                    mix = (uint)((int)(7068u ^ (key ^ key)) % (int)(1628505498u | (key | 641680181u)));
                    if (4294967294u * mix == 0u)
                    {
                        step = 7;
                        continue;
                    }
                    index = (short)(-847670613 + ((int)(2268776474u + key) / (int)mix - -847520521));
                    mix = (uint)(short)((byte)mix * 1192737806);
                    key = (1959663692u >> ((int)key << (int)key)) - 3594566196u;
                    step = 1;
                    continue;
                case 1:
                    // This is the dispatch point for every case that sets `step = 1`.
                    step = targets[key % 28u];
                    continue;
                case 53:
                    key = (2718213182u + (2419680931u >> (int)key) ^ key << 0) + 2534567774u;
                    step = 2;
                    continue;
                case 2:
                    item = KB89A51C.HD0F6727(index);
                    step = 3;
                    continue;
                case 3:
                    if ((-172237788 + 699104699 % (int)key) / (byte)key + ((1149985313 & (2198138509u < mix ? 1 : 0)) >> 24) == 0)
                    {
                        step = 2;
                        continue;
                    }
                    key = 4245070395u | mix;
                    key = (uint)(((int)mix >> ~(int)key) + 1294138893);
                    step = 1;
                    continue;
                case 4:
                    key = ~((mix ^ 4086634121u) - 3920691129u & mix) ^ 582602060u;
                    // J12218AC is taken from the item loaded by case 2. Case 7 then pairs it with
                    // the value on top of the stack.
                    result = item.J12218AC();
                    step = 5;
                    continue;
                case 5:
                    if (2938170803u - key == 0u)
                    {
                        step = 27;
                        continue;
                    }
                    step = 6;
                    continue;
                case 6:
                    if ((key ^ 3226u) == 0u)
                    {
                        step = 32;
                        continue;
                    }
                    step = 7;
                    continue;
                case 7:
                {
                    PEAA23A2 held = result;
                    // The stack value and the held item are both complemented before case 9 pushes
                    // `left & right`. That gives NOT (a OR b) over 64 bits.
                    left = ~KB89A51C.AE0693AA().I70C8989();
                    right = ~held.I70C8989();
                    if ((uint)((int)(mix % key) % (int)(338968767u & key) - 463767179 << (int)mix % (int)key) <= (uint)~(((int)(key >> (int)mix) >> (int)key) + -423942129))
                    {
                        step = 6;
                        continue;
                    }
                    key = (uint)((int)(mix << (int)mix) / ~((102518833 >>> (int)key) * (int)((key | mix) / (1075274122u % key))) - 861579098);
                    step = 1;
                    continue;
                }
                case 8:
                    key = (uint)(-17732 + -(key >> (int)mix % (int)key < 2605732188u ? 1 : 0));
                    step = 9;
                    continue;
                case 9:
                    // The AND of the two complements is pushed. For example, a = 0 and b = 0 give
                    // all 64 bits set.
                    KB89A51C.H80E5739(new G430389D(left & right));
                    if ((key | 4293883754u) != 0u)
                    {
                        step = 12;
                        continue;
                    }
                    mix = (uint)(-1610612736 >>> (int)mix == (int)(mix * 2646319761u) ? 1 : 0) >> (-1942031960 >>> (-1466481773 >> ((int)mix >>> 31)));
                    key = 3379158696u ^ key;
                    step = 1;
                    continue;
                case 10:
                    key = key - 4016013108u ^ 3100204644u;
                    step = 12;
                    continue;
                case 12:
                    // `count` is read here and later counted down by cases 17, 28 and 46. Cases
                    // 19, 29 and 47 loop back while the count is non-zero.
                    count = AD004B06.L4353F8E();
                    step = 13;
                    continue;
                case 13:
                    mix = (uint)((int)((mix >> 18) * 1672611752u & 4078088971u) % (int)((uint)((int)(472941623u / mix) < (int)key ? 1 : 0) ^ mix >> 18));
                    if (key + 8405655u == 0u)
                    {
                        step = 3;
                        continue;
                    }
                    mix = (uint)(key < (uint)((int)key + 143255219 / (int)key) ? 1 : 0);
                    key = (uint)(-1417937944 % (910110743 >> (int)(1402943550u + key) % (int)~mix) ^ -617650965);
                    step = 1;
                    continue;
                case 14:
                    key = mix - 17733u;
                    step = 15;
                    continue;
                case 15:
                    // The index read here decides which local slot case 16 or case 26 will load.
                    index = AD004B06.FA8BB421();
                    key = 363218489u + mix;
                    key = 1451951513u + (uint)(mix > key ? 1 : 0);
                    step = 1;
                    continue;
                case 16:
                    key = (uint)(mix + mix == 319048622u ? 1 : 0) ^ 363218489u;
                    item = KB89A51C.HD0F6727(index);
                    KB89A51C.H80E5739(item.J12218AC());
                    key = (uint)(616560140 % (int)~((mix | 2927938618u) & mix - (mix ^ mix)));
                    key = (uint)((-1329726917 >> (int)key) - 9061161);
                    step = 1;
                    continue;
                case 17:
                    key -= 2956179218u;
                    count = (byte)(count - ((ushort)(((int)(mix * key) >> 29) / 389700502) ^ 1u));
                    if (~~key != 0u)
                    {
                        step = 6;
                        continue;
                    }
                    key = 2461348098u + ((uint)((uint)((int)mix % (int)~mix) < (uint)(-19959 / ~((int)key >> (int)mix)) ? 1 : 0) + (key / (uint)~(sbyte)mix >> 1));
                    step = 1;
                    continue;
                case 18:
                    key = (mix | 6992477u) + 4287974819u;
                    step = 19;
                    continue;
                case 19:
                {
                    byte pending = count;
                    // For a uint, `mix += 4294940808u` wraps to the same result as `mix -= 26488`.
                    // For example, 26488 becomes 0.
                    mix += 4294940808u;
                    key += 4294949563u;
                    if (pending != 0)
                    {
                        step = 13;
                        continue;
                    }
                    if (mix + 1779121818u == 0u)
                    {
                        step = 21;
                        continue;
                    }
                    key = (key | 253600538u) - 3276598435u;
                    step = 1;
                    continue;
                }
                case 20:
                {
                    key += 3276598179u;
                    PEAA23A2 peek = KB89A51C.AE0693AA();
                    // This path does not complement the operands. Case 21 pushes `left + right`,
                    // which wraps on long overflow by default. For example, long.MaxValue + 1
                    // gives long.MinValue.
                    left = KB89A51C.AE0693AA().I70C8989();
                    right = peek.I70C8989();
                    step = 21;
                    continue;
                }
                case 21:
                    // This pushes the 64-bit sum from case 20, or the complemented pair if case 49
                    // or case 30 ran last.
                    KB89A51C.H80E5739(new G430389D(left + right));
                    if ((uint)(((int)((mix >> 25) - key) >> 0) - (int)((uint)(-1541582036 >>> (int)key) / key)) <= (mix | ((1997032981u | mix) & 2259893046u) + 3645297481u))
                    {
                        step = 23;
                        continue;
                    }
                    mix = (uint)(-200583805 % ~(1007543615u < key * 11058308u >> 28 ? 1 : 0));
                    key = mix - 3245109471u;
                    step = 1;
                    continue;
                case 22:
                    key = 4294967289u ^ 1u >> (int)(mix | key) ^ 17730u;
                    step = 49;
                    continue;
                case 23:
                    count = AD004B06.L4353F8E();
                    step = 24;
                    continue;
                case 24:
                    if ((-430 | (short)key) * ((int)(2561759027u + key) < -391608312 ? 1 : 0) == 0)
                    {
                        step = 15;
                        continue;
                    }
                    key = (uint)((int)key / (int)(mix / mix - mix));
                    key = 2545458982u + key * 1u;
                    step = 1;
                    continue;
                case 25:
                    key = key % (2484912899u - mix) ^ 60519595u;
                    index = AD004B06.FA8BB421();
                    key = (uint)(((ushort)mix << (((int)key & 1628462364) << 26)) / (((int)key ^ (int)key >> (int)mix) - -2068933723));
                    if (966465325 << ((int)(218219295u % (uint)(1125414057 << (int)mix)) >>> (int)key - 935600840) == 0)
                    {
                        step = 5;
                        continue;
                    }
                    key = 3774260375u ^ mix + 4294967200u;
                    step = 1;
                    continue;
                case 26:
                    key = 2735996928u % (uint)~-((int)mix / (int)key) + 1558970368u;
                    item = KB89A51C.HD0F6727(index);
                    step = 27;
                    continue;
                case 27:
                    // The value pushed is the J12218AC result of the item loaded in case 26 or
                    // case 2.
                    KB89A51C.H80E5739(item.J12218AC());
                    // Only the bits of `key` that are set in this mask survive the AND.
                    key &= 2871778581u;
                    if (3793416211u + mix == 0u)
                    {
                        step = 0;
                        continue;
                    }
                    key = 3005089148u + mix;
                    step = 1;
                    continue;
                case 28:
                    key = (key | 8u) + 1289904628u;
                    count = (byte)(count - (-1818670431 / (int)~(1134494240u / ~key * 5446u) ^ 1818670430));
                    if ((uint)(1 << (int)key) / (uint)~(ushort)key == mix)
                    {
                        step = 15;
                        continue;
                    }
                    key = (uint)(211438133u > (mix | 1529570949u) ? 1 : 0) * 1577058303u - 2657031291u;
                    step = 1;
                    continue;
                case 29:
                {
                    key = (uint)(6 ^ (int)(key | (uint)(mix > mix ? 1 : 0)) >> (1975391105 >>> (short)key) % 1134172707);
                    byte top = count;
                    key += 4294949563u;
                    if (top != 0)
                    {
                        step = 24;
                        continue;
                    }
                    key = (uint)(-(int)(mix % (uint)(((int)key >> (int)key) - (int)mix)));
                    key = ((uint)(1 >> (int)mix) / (uint)(-(int)mix) | (uint)(7153654u < (uint)((int)mix >> (int)key) ? 1 : 0)) - 786505711u;
                    step = 1;
                    continue;
                }
                case 30:
                {
                    key = (uint)(-20784 ^ -(int)(1864362443u / (mix - 1766147724u)));
                    PEAA23A2 front = KB89A51C.AE0693AA();
                    // The first value read lands in `right` and the second in `left`. Case 32
                    // combines them into `result`.
                    right = ~KB89A51C.AE0693AA().I70C8989();
                    left = ~front.I70C8989();
                    mix &= (uint)(key < 3641186333u & (int)key >> (int)mix == (int)(key >> (int)mix) ? 1 : 0);
                    if ((mix / 1194685859u ^ key) - mix == 0u)
                    {
                        step = 5;
                        continue;
                    }
                    mix = (uint)(310583472 / (int)(848284310u ^ key | key) & 1);
                    mix = ~((uint)(1528295185 < (int)mix ? 1 : 0) + key >> 14);
                    if ((mix | 2428415398u + key) % (uint)(41 << (int)mix) > (uint)(1982660791 % (-601090517 << (int)key / -1)))
                    {
                        step = 12;
                        continue;
                    }
                    key = (key << (int)mix >> 24) % (uint)(key > mix << 14 ? 1 : 0) - 1658458077u;
                    step = 1;
                    continue;
                }
                case 31:
                    key = (byte)(mix | mix) - 20785u;
                    step = 32;
                    continue;
                case 32:
                    // `result` holds NOT (a OR b) of the two values. It is not pushed here; case
                    // 36 writes it to the local slot.
                    result = new G430389D(right & left);
                    key = (uint)((uint)(-1576485232 >> (1 >>> (int)mix)) > (uint)(~((int)mix >> (int)mix) - -1584645722) ? 1 : 0);
                    if ((int)(mix - 3293723507u) <= (int)(mix - 0u))
                    {
                        step = 27;
                        continue;
                    }
                    key = 1894064055u + (3284352474u - mix);
                    step = 1;
                    continue;
                case 33:
                    key = (uint)(-94 ^ -93 % (int)(1144966663u - mix));
                    step = 34;
                    continue;
                case 34:
                    index = AD004B06.FA8BB421();
                    key = (uint)(-1666635375 / (int)key) / ((key | mix) & 352605323u);
                    if ((uint)(-(605751168 << (int)mix) >>> (int)(67464346u - key) % (int)mix) <= mix / (mix - 2109255593u))
                    {
                        step = 24;
                        continue;
                    }
                    step = 35;
                    continue;
                case 35:
                    if (mix + 163226428u == 0u)
                    {
                        step = 32;
                        continue;
                    }
                    if (-1558185409 % (int)(key + 3519861962u >> 1) >= ((int)(mix % 3323809026u) & (int)key / 472223270) / (ushort)~mix >> (int)mix)
                    {
                        step = 24;
                        continue;
                    }
                    key = 554885754u + (((uint)(short)((int)mix >> (int)key) ^ key) & key);
                    step = 1;
                    continue;
                case 36:
                    key = ~(key & (uint)((int)mix > 1235974185 ? 1 : 0)) % 1084610093u - 1041137009u;
                    item = result;
                    // The store happens here. `result` is written into the slot chosen by the most
                    // recent FA8BB421 read.
                    KB89A51C.L89DBB34(index, item);
                    if (187899137u - key != 0u)
                    {
                        step = 39;
                        continue;
                    }
                    mix = key;
                    key = 3232507176u * mix - 4269582762u;
                    step = 1;
                    continue;
                case 37:
                    key = (mix % (mix * 3500042000u) >> -(int)key) * (uint)(key << (int)(key * key) == 3482874413u ? 1 : 0) ^ 7u;
                    step = 21;
                    continue;
                case 39:
                    if ((mix ^ 91u) == 0u)
                    {
                        step = 19;
                        continue;
                    }
                    key = 3330945427u + (key * key - 1787422122u) / mix;
                    step = 1;
                    continue;
                case 40:
                    key = key * (uint)((int)key / 52) * (uint)((int)key / ((int)(3450216754u ^ mix) > -293189330 ? 1 : 0)) - 547835303u;
                    count = AD004B06.L4353F8E();
                    step = 41;
                    continue;
                case 41:
                    if ((uint)~((int)((mix | key) ^ 470350096u) / (int)(588814603u * mix)) < (uint)((int)key >> (int)mix))
                    {
                        return;
                    }
                    key = (uint)((-(-1852911458 >>> (int)mix) + (int)mix) % (int)key);
                    if (key >> (int)(mix | key ^ mix) == 0u)
                    {
                        step = 23;
                        continue;
                    }
                    key = ~(key / 104837261u >> 19) - 446695829u ^ 2347941978u;
                    step = 1;
                    continue;
                case 42:
                    key = mix ^ 262139u;
                    index = AD004B06.FA8BB421();
                    key = (uint)(~((int)key >> 31 >>> 15) + -(int)(mix << 14 & key));
                    key = (782338319u | key) + 698015366u;
                    step = 1;
                    continue;
                case 43:
                    key = 821196064u ^ 3473913120u - (uint)(1367464127 / (int)(mix / key)) / ((key | key) + 498650557u);
                    step = 44;
                    continue;
                case 44:
                    item = KB89A51C.HD0F6727(index);
                    mix = (uint)((uint)((int)mix / (int)(mix % 3105521683u)) > (uint)((1309854085 > (int)key ? 1 : 0) / -601813065 - (int)mix) ? 1 : 0);
                    key = (uint)((uint)((int)(2525200427u ^ key) * ((int)key % 1270492197)) > (uint)((int)key / -1551871203 >> (int)(mix | key) < 229772584 ? 1 : 0) ? 1 : 0) - 291280231u;
                    step = 1;
                    continue;
                case 45:
                    key = ~(1049456043u << 1074024966 * (int)key & 1991066512u * (mix & mix)) - 147455u;
                    // Each pass of this step pushes the J12218AC result of the current item.
                    KB89A51C.H80E5739(item.J12218AC());
                    mix = 1290748253u | key;
                    if ((uint)((int)mix / ~((int)key > (int)mix ? 1 : 0)) < (byte)key)
                    {
                        step = 44;
                        continue;
                    }
                    key = (uint)(-1708709333 - ((int)mix >> 11) ^ 1820724108);
                    step = 1;
                    continue;
                case 46:
                    key = (uint)(-147463 + ((int)(key | 874371358u) % 943131037 >>> (int)mix));
                    count = (byte)(count - (959841582 - ((int)mix >> 19) / 1964 ^ 959841583));
                    mix = (uint)((-(int)key - (int)key % -1365751763) / -1498492251 >>> -1466336109 * (sbyte)key + -1005569764);
                    step = 1;
                    continue;
                case 47:
                {
                    byte remaining = count;
                    // `key` and `mix` move together with the loop. The byte copy of `count`
                    // decides whether case 41 runs again.
                    key += 147463u;
                    mix -= 262143u;
                    if (remaining != 0)
                    {
                        step = 41;
                        continue;
                    }
                    mix = (uint)(949304971 % (int)(1470321170u | mix));
                    if ((int)key == (int)(key - 2066318898u) % (int)mix % (int)~(817718825u % key))
                    {
                        step = 34;
                        continue;
                    }
                    key = (uint)(1247780112 ^ -(int)(mix ^ (key - key) / (657749681u / key)));
                    step = 1;
                    continue;
                }
                case 48:
                    key = (uint)(-1636598785 ^ -1636598792 - -(int)(mix % (uint)((int)mix % -2027574478)));
                    step = 49;
                    continue;
                case 49:
                {
                    PEAA23A2 peer = KB89A51C.AE0693AA();
                    left = ~KB89A51C.AE0693AA().I70C8989();
                    right = ~peer.I70C8989();
                    if (mix > mix)
                    {
                        step = 35;
                        continue;
                    }
                    key = (436269102u / key >> -(int)mix) - 340159042u;
                    step = 1;
                    continue;
                }
                case 50:
                    key = (uint)((1 / (int)key | 485810) ^ 485813);
                    // This pushes the OR of the two complemented values from case 49, which gives
                    // NOT (a AND b).
                    KB89A51C.H80E5739(new G430389D(left | right));
                    if (-((int)key / -1 | ((int)mix > -653800796 ? 1 : 0)) == 0)
                    {
                        step = 24;
                        continue;
                    }
                    key = (94u | mix) - 3788338008u;
                    step = 1;
                    continue;
                case 51:
                    key = (uint)((-2018278337 / (int)(key - 531832207u) % (int)key | -2045653709) ^ -2045653644);
                    // This is the handler's last return. The value assigned to `key` here is never
                    // read afterwards.
                    return;
            }
        }
    }
}
