/*
 * Two private methods of F29A8F0A run as switch-driven state machines that move values through
 * KB89A51C. They take values with AE0693AA, read their integers with IBBB3532, wrap results in new
 * BF3E65B1 or D6292AA6 values passed to H80E5739, and read or write indexed entries through
 * HD0F6727 and L89DBB34. In C612CC3C an sbyte named state is remixed by arithmetic in nearly every
 * case, and case 0 turns it into the next step through a 35-entry table. Locals such as left,
 * right, key, seed, counter, shift, index, entry and remaining carry data from case to case, so
 * what a case computes depends on which cases ran before it. D38F0CB8 picks its case from a ushort
 * modulo 5 and finishes by handing KB89A51C a D6292AA6 built from I6BBFA37(count).
 */
using System.Net.Http;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;

public partial class F29A8F0A
{
    /// <summary>
    /// Loops on step, and most cases end by recomputing state and setting step to 0, so case 0 acts
    /// as the dispatcher that turns state into the next case. The loop is left only by a return: in
    /// case 72, in the default branch for a step with no case, or in the guarded return of case 7.
    /// </summary>
    private void C612CC3C()
    {
        // All locals start at their default values and are shared by every case, so a case that
        // reads one before any other case assigned it sees zero or the type's default.
        sbyte shift = default;
        int left = default, right = default;
        byte small = default;
        short counter = default;
        uint key = default;
        int seed = default;
        short index = default;
        F29A8F0A.PEAA23A2 entry = default;
        byte remaining = default;
        F29A8F0A.PEAA23A2 pending = default, combined = default, copy = default;
        // Used only by case 0. It holds 35 entries, matching the modulus there, so every remainder
        // indexes inside the array. A step that no case handles falls to default and returns.
        int[] targets = { 1, 2, 6, 8, 9, 10, 11, 15, 18, 21, 23, 25, 28, 29, 31, 34, 36, 38, 39, 40, 41, 42, 43, 44, 47, 49, 51, 53, 55, 57, 58, 60, 66, 68, 72 };
        // As an sbyte, every later assignment keeps only the low 8 bits of the computed value (in
        // the default unchecked context), so state always lies in -128..127.
        sbyte state = -23;
        int step;

        // Chooses the entry point: step 0 sends the remixed state through the dispatcher, while
        // step 69 starts directly at case 69. For int shifts C# uses only the low 5 bits of the
        // count, so state >> state with state -23 shifts by 9 and yields -1.
        if (822835605 * state * -476245706 / (state >> state) < 2033429506)
        {
            state = (sbyte)(876812630u ^ 3604275719u % (uint)(state & -2113407469 * state));
            step = 0;
        }
        else
        {
            step = 69;
        }

        while (true)
        {
            switch (step)
            {
                case 0:
                    {
                        // (uint)state sign-extends first, so negative selectors become large
                        // values. For example, state -1 gives 4294967295, whose remainder by 35 is
                        // 10, selecting targets[10] = 23; state 2 selects targets[2] = 6.
                        uint branch = (uint)state % 35u;
                        // Remainder 0 is handled apart from the table. It changes state before
                        // entering case 1, whereas targets[0] would reach case 1 with state
                        // unchanged.
                        if (branch == 0u)
                        {
                            // An unsigned value is never below 0u, so the added term is 0 and
                            // state becomes 12 - state; for example state 35 turns into -23.
                            state = (sbyte)(-((0u > (uint)state ? 1 : 0) + state) - -12);
                            step = 1;
                        }
                        else
                        {
                            step = targets[branch];
                        }
                        break;
                    }

                case 1:
                    {
                        // Takes two values from AE0693AA. The first one fetched is kept as top and
                        // feeds right, while the second feeds left, so reordering the two calls
                        // swaps the operands.
                        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
                        // Both integers are stored bitwise-complemented, unlike in cases 8 and 71,
                        // which keep them as read.
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~top.IBBB3532();
                        // key takes only the low byte of state here, so it lies in 0..255 before
                        // the test below.
                        key = (byte)state;
                        if ((int)(key - (uint)(-1819371978 >>> (1327892135 >> state) < (int)key % (int)key ? 1 : 0)) >= (int)(2342u | 166431819u ^ key)) { step = 65; break; }
                        key = (uint)(state + (488604677 >> (int)key) & state % (int)key - 2075097534) / (uint)(-578368087 + (int)(key - key) % 414206768);
                        // The OR sets the low 23 bits and the XOR then clears all of them except
                        // bit 0, so the low byte is always 1. State therefore becomes 1, which
                        // case 0 maps to targets[1] = 2, that is, case 2.
                        state = (sbyte)((8388607u | key) ^ 8388606u);
                        step = 0;
                        break;
                    }

                case 2:
                    state = (sbyte)(1345598486 >> ((int)key | -743567469) ^ -2577);
                    step = 3;
                    break;

                case 3:
                    // When case 1, 20, 37 or 57 set left and right last, both are complements, so
                    // their OR equals the complement of the AND of the original integers. The
                    // result is kept in combined for cases 8 and 71.
                    combined = new F29A8F0A.BF3E65B1(left | right);
                    if ((uint)(5079 | (int)(key << (int)key >> state) & ~state) >= (ushort)state) { step = 48; break; }
                    step = 4;
                    break;

                case 4:
                    if (!(state - (state % state >>> 19) > -(1721183264 >>> state))) { step = 56; break; }
                    // small is the byte that case 6 later wraps in an LFA9FE92.
                    small = (byte)(state - -626064078 ^ 626064054);
                    step = 5;
                    break;

                case 5:
                    // seed takes the OR of a fixed mask with key, so any bit set in that mask is
                    // set in seed whatever key holds.
                    seed = -2130301889 | (int)key;
                    if (1509739642 + seed >= (seed ^ 2116922675)) { step = 22; break; }
                    counter = (short)(-(int)((uint)seed % ~key));
                    state = (sbyte)(2 ^ -(int)key);
                    step = 0;
                    break;

                case 6:
                    state = (sbyte)((counter & (int)((uint)(short)(counter >> seed) / (uint)state)) - 2147472344);
                    // pending holds a value built from small; case 8 reads its integer, and case
                    // 65 can overwrite pending with an entry's J12218AC result.
                    pending = new F29A8F0A.LFA9FE92(small);
                    step = 7;
                    break;

                case 7:
                    if (counter - -309479798 == 0) return;
                    state = (sbyte)(seed - 28935223 >>> (int)key - counter);
                    if ((1654509313 & 2067068462 * counter << 30) != 0) { step = 50; break; }
                    state = (sbyte)((uint)(-1627265900 | counter) % 2894809129u ^ 1400156079u);
                    step = 0;
                    break;

                case 8:
                    {
                        // Adding 1610610685 and then subtracting it cancels out in unsigned
                        // arithmetic, so state becomes the low byte of key.
                        state = (sbyte)(1610610685u + (key - 1610610685u));
                        // Pairs the value built in case 3 with the one from case 6 or 65, and
                        // keeps both integers uncomplemented.
                        F29A8F0A.PEAA23A2 other = pending;
                        left = combined.IBBB3532();
                        right = other.IBBB3532();
                        // key is reduced to 0 or 1, the result of the comparison.
                        key = (uint)((state << 16 & -1984022606) > (seed ^ (int)((uint)(short)key % 848736924u)) ? 1 : 0);
                        state = (sbyte)((~state & (sbyte)(counter >> 5)) - -137);
                        step = 0;
                        break;
                    }

                case 9:
                    state += -39;
                    // Sends KB89A51C the sum of left and right wrapped in a new BF3E65B1; the int
                    // addition wraps on overflow instead of failing.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
                    // Reads an index from AD004B06.K42FE93E, fetches the entry at that index
                    // through HD0F6727, and passes that entry's J12218AC result on to H80E5739.
                    index = AD004B06.K42FE93E();
                    entry = KB89A51C.HD0F6727(index);
                    KB89A51C.H80E5739(entry.J12218AC());
                    seed = (int)((uint)(-(short)key) % (uint)(-1769892587 << counter));
                    if ((int)key > (byte)(state > (seed ^ -1173348967) ? 1 : 0)) { step = 26; break; }
                    state = (sbyte)(seed - 519056645);
                    step = 0;
                    break;

                case 10:
                    state = (sbyte)(((int)(key >> 2) | 1815784834 - (-23499704 << seed * state)) - -758225534);
                    // left is replaced by an integer read from AD004B06.I0B3001D rather than one
                    // taken from KB89A51C.
                    left = AD004B06.I0B3001D();
                    key = (uint)(counter | -(seed & (362019873 | state)));
                    state = (sbyte)(-1157 + ~(-232997744 / (int)(1786966703u % (key >> seed))));
                    step = 0;
                    break;

                case 11:
                    state = (sbyte)(54210 ^ (ushort)(-~counter));
                    step = 12;
                    break;

                case 12:
                    // Sends left alone, whatever case last assigned it, wrapped in a BF3E65B1.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left));
                    step = 13;
                    break;

                case 13:
                    state = (sbyte)(-982521896 - (ushort)state < -seed ? 1 : 0);
                    if ((1929533606 ^ counter) >= 649983025 / (2133244036 % (int)(key | 3224410943u)) >>> seed) { step = 61; break; }
                    step = 14;
                    break;

                case 14:
                    // index is computed from state and key here, and cases 16, 50 and 63 later
                    // look it up through HD0F6727.
                    index = (short)(-(1530799579 << (537284010 + state << (int)key)) + 1530865114);
                    if (seed + (int)key >> 15 == 0) { step = 37; break; }
                    state = (sbyte)(43 ^ state);
                    step = 0;
                    break;

                case 15:
                    state = (sbyte)(-2119828609 + (1621764527 ^ seed));
                    step = 16;
                    break;

                case 16:
                    // Looks up whatever index was assigned last, by case 9, 14, 27, 40, 48 or 62,
                    // and stores the result in entry.
                    entry = KB89A51C.HD0F6727(index);
                    counter = (short)(850845735 >> ((int)key % 956936478 >>> (byte)(959350571 | seed)));
                    step = 17;
                    break;

                case 17:
                    // Can send control back to case 4 instead of the dispatcher, which forms a
                    // loop through cases 4 to 17.
                    if ((uint)(-counter) < (uint)(-1172935376 > counter + (int)(2940009762u * key >> counter) ? 1 : 0)) { step = 4; break; }
                    seed = counter << (-1675460678 ^ seed >>> (int)key);
                    if ((uint)state / (uint)~(state < seed ? 1 : 0) % 2588172533u != 0u) { step = 32; break; }
                    state = (sbyte)((seed >>> (int)key) - -43);
                    step = 0;
                    break;

                case 18:
                    state = (sbyte)(2347488069u ^ key & 2347488100u);
                    step = 19;
                    break;

                case 19:
                    // copy keeps the J12218AC result of the entry fetched last, and case 20 uses
                    // it as its second operand.
                    copy = entry.J12218AC();
                    step = 20;
                    break;

                case 20:
                    {
                        shift = (sbyte)(((uint)(-1691350499 % ~counter) / 4153480229u | (uint)seed / 1286576692u) << 758843019 / (state - (int)key));
                        if (1703691661 >> shift >>> (798381323 ^ shift) + (int)key == 0) { step = 27; break; }
                        // Works like case 1, except that the second operand is copy rather than a
                        // second value from AE0693AA; both integers are complemented.
                        F29A8F0A.PEAA23A2 saved = copy;
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~saved.IBBB3532();
                        if ((uint)((key == 1184401585u ? 1 : 0) / ~shift & 50) < (uint)shift) { step = 63; break; }
                        state = (sbyte)(-seed - -9);
                        step = 0;
                        break;
                    }

                case 21:
                    state = (sbyte)(11298 + (state | (int)key));
                    step = 22;
                    break;

                case 22:
                    // Sends the OR of left and right; when both are complements this is the
                    // complement of the AND of the originals.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
                    if (397139254 - counter - (int)(1099673232u % (uint)(-250068200 + (554544294 + shift))) != 0) { step = 24; break; }
                    seed = seed * (seed % -1187252987 << (1998461189 ^ shift)) | 46;
                    state = (sbyte)((990342677 & ((int)((uint)((int)key < state ? 1 : 0) - key) ^ (seed ^ 1195299644) << 12)) - 688090067);
                    step = 0;
                    break;

                case 23:
                    state = (sbyte)(1 + ((ushort)counter == -656614692 ? 1 : 0));
                    step = 14;
                    break;

                case 24:
                    state = (sbyte)((state | seed * counter) / (437148060 << (shift & shift) | -802658066));
                    state = (sbyte)(11 ^ 467485687 % ~(state & -1062373582 >> (int)key) % -1287737834);
                    step = 0;
                    break;

                case 25:
                    state = (sbyte)(1771813002 >>> counter & (sbyte)seed);
                    // remaining is a byte count from AD004B06.K6333086, and cases 30, 39, 52 and
                    // 61 test it to decide whether to loop back.
                    remaining = AD004B06.K6333086();
                    step = 26;
                    break;

                case 26:
                    shift = (sbyte)((uint)(1787221645 >> seed) % (uint)~seed);
                    if ((uint)(0u > (uint)(1688300547 + (-1944968543 - state)) ? 1 : 0) > (uint)seed / (uint)(-382925298 >> counter)) { step = 7; break; }
                    step = 27;
                    break;

                case 27:
                    index = AD004B06.K42FE93E();
                    entry = KB89A51C.HD0F6727(index);
                    // Goes to case 45 only when counter equals 12; any other value remixes state
                    // and returns to the dispatcher.
                    if (12 - counter == 0) { step = 45; break; }
                    state = (sbyte)(12 ^ (int)((uint)(-1254278744 & -1137965902 % ~state) % 2552713364u) >> 1599884987 * state);
                    step = 0;
                    break;

                case 28:
                    // state takes the low byte of counter.
                    state = (sbyte)counter;
                    // Passes the J12218AC result of the current entry to H80E5739.
                    KB89A51C.H80E5739(entry.J12218AC());
                    // Lowers remaining by 1, or by 2 when the comparison holds. Byte arithmetic
                    // wraps, so 0 minus 1 becomes 255.
                    remaining = (byte)(remaining - ((uint)(1205327180 < (ushort)(counter + seed) ? 1 : 0) + 1u));
                    // counter becomes 0 or 1, the result of the comparison.
                    counter = (short)((uint)shift > 3475227783u ? 1 : 0);
                    if ((uint)(shift ^ 2081571970) > (3809733273u | key)) { step = 37; break; }
                    state = (sbyte)((uint)shift / (uint)((1480572295 - state & -550582367) << 7) + 37u);
                    step = 0;
                    break;

                case 29:
                    state = (sbyte)((seed & (int)key >> seed) << seed);
                    step = 30;
                    break;

                case 30:
                    {
                        // remaining is saved before anything else changes, and the branch tests
                        // that saved value. While it is nonzero, control loops back to case 26;
                        // only when it is 0 do the counter test and the recomputation run.
                        byte before = remaining;
                        // counter and shift change on every pass, including passes that loop back.
                        // shift wraps as an sbyte, so 100 + 115 becomes -41.
                        counter += -1;
                        shift += 115;
                        if (before != 0) { step = 26; break; }
                        if (counter == 0) { step = 33; break; }
                        seed = shift;
                        state = (sbyte)(-(seed ^ counter) >> (sbyte)seed & (int)(3741901630u * key << shift) / (int)~((uint)seed % (uint)~(shift * -1139092080)) ^ 14);
                        step = 0;
                        break;
                    }

                case 31:
                    state = (sbyte)(key ^ 0u ^ 4294955999u);
                    step = 32;
                    break;

                case 32:
                    step = 52;
                    break;

                case 33:
                    // Any short divided by -155169434 is 0, and 0 >> 31 is 0, so counter always
                    // becomes 0 here.
                    counter = (short)(counter / -155169434 >> 31);
                    if ((1260629784 ^ state) == 0) { step = 35; break; }
                    state = (sbyte)((805492249 & counter) / ~(byte)(state + (int)((uint)shift / (uint)~state)) - -15);
                    step = 0;
                    break;

                case 34:
                    // 0 divided by any nonzero value is 0, so state is set to 0 before case 35.
                    state = (sbyte)(-994188032 * (0 / (int)(3037992378u % (uint)~counter)));
                    remaining = AD004B06.K6333086();
                    step = 35;
                    break;

                case 35:
                    // The numerator stays near -1825446118 for every sbyte value of counter, and
                    // dividing it by -811795318 truncates to 2, so counter always becomes 2.
                    counter = (short)((-1825446118 - (sbyte)(counter & counter)) / -811795318);
                    if (shift << (-1238101444 >> (state % -853739585 << seed)) != 0) { step = 26; break; }
                    state = (sbyte)((uint)(sbyte)(counter << 22) % ~((uint)state % 3165945914u / (key & 538029749u)) / (uint)~seed + 16u);
                    step = 0;
                    break;

                case 36:
                    state = (sbyte)((int)(4105025596u % (uint)(-116019552 / state + (int)~key)) % ~seed);
                    step = 37;
                    break;

                case 37:
                    {
                        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
                        left = ~KB89A51C.AE0693AA().IBBB3532();
                        right = ~top.IBBB3532();
                        if (((int)(3032242620u % (uint)~state) + seed | 1798702653) > (505050150 ^ shift)) { step = 17; break; }
                        state = (sbyte)((ushort)(((seed < 1847317279 ? 1 : 0) > seed ? 1 : 0) % ~(seed % ~shift)) - -17);
                        step = 0;
                        break;
                    }

                case 38:
                    state = (sbyte)(((int)(1474915523u - key) ^ (shift ^ -735000689)) % (-809508947 & state));
                    // Sends the AND of left and right; with complemented inputs this is the
                    // complement of their OR.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
                    remaining = (byte)(remaining - (1 + -shift % ~((state + counter) % ~(shift % -1894568806))));
                    seed = -(counter * 196183609 / ((int)key >> (shift & 245836818)));
                    // ~counter stays inside the short range and never equals 1379022754, so the
                    // comparison is false and ~0 is -1. State becomes 18, and case 0 then picks
                    // targets[18] = 39.
                    state = (sbyte)(~(1379022754 == ~counter ? 1 : 0) + 19);
                    step = 0;
                    break;

                case 39:
                    {
                        state = (sbyte)((uint)((int)(key + 262924600u) & -920662221 - state) / ((uint)state % 4294808014u) ^ 8430663u);
                        // Uses the same pattern as case 30: counter and seed are flipped on every
                        // pass, and a nonzero saved remaining sends control to case 35.
                        byte before = remaining;
                        counter ^= 2;
                        seed ^= 34731;
                        if (before != 0) { step = 35; break; }
                        if (state << ((0 | state) < shift ? 1 : 0) != 0) { step = 3; break; }
                        state = (sbyte)(54 + seed * -1735937611);
                        step = 0;
                        break;
                    }

                case 40:
                    state = (sbyte)(short)(346555010 % ~-(-962072526 % ~counter));
                    index = AD004B06.K42FE93E();
                    // Here entry comes from AE0693AA rather than HD0F6727, so case 41 can hand
                    // L89DBB34 a fetched value together with an index read from AD004B06.
                    entry = KB89A51C.AE0693AA();
                    if (((int)(1429645458u / (uint)~state) ^ shift) - (int)(key / (uint)~(counter % (int)key >>> seed - counter)) != 0) { step = 1; break; }
                    state = (sbyte)(1408824852 + ((-1534492611 & 883411498 - shift) / 897622564 - (int)(2886149634u ^ key)));
                    step = 0;
                    break;

                case 41:
                    state = (sbyte)((state & -266282092) - 20);
                    // Passes the latest index and entry to KB89A51C.L89DBB34.
                    KB89A51C.L89DBB34(index, entry);
                    seed = (shift << state) % 916126235 > -2086688737 ? 1 : 0;
                    if (!((int)(key - ((uint)counter / 1141103876u << 31)) < (ushort)((shift >> (int)key) * counter))) { step = 52; break; }
                    // (1 & ~key) is 0 or 1, and dividing it by 3837291813 gives 0, so state
                    // becomes 56. 56 % 35 is 21, so case 0 moves on to targets[21] = 42.
                    state = (sbyte)(56u + (1u & ~key) / 3837291813u);
                    step = 0;
                    break;

                case 42:
                    state = (sbyte)((int)((uint)state % (uint)(-903925500 ^ shift)) < -(int)(3568392248u / (uint)~shift) ? 1 : 0);
                    // right is replaced by an integer from AD004B06.I0B3001D.
                    right = AD004B06.I0B3001D();
                    key = (uint)(seed - 59440);
                    // state becomes 57 or 58, which case 0 maps to targets[22] = 43 or targets[23]
                    // = 44.
                    state = (sbyte)(57 + (1427582247u < (uint)(-shift + counter) ? 1 : 0));
                    step = 0;
                    break;

                case 43:
                    state = (sbyte)(1401207584 & (shift << 18) + (shift >>> seed));
                    // Sends right alone, wrapped in a BF3E65B1.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right));
                    if ((-1036183258 | counter) != (-seed * -1626807647 < -358474712 + state << (shift == seed ? 1 : 0) ? 1 : 0)) { step = 46; break; }
                    state = (sbyte)((-3 >>> (int)key) / ~((1904311962 >>> shift) % ~counter) >>> (int)key);
                    state = (sbyte)(((seed | 0 | seed) & (int)((uint)seed / 2919293370u - 1486063241u)) - -57);
                    step = 0;
                    break;

                case 44:
                    state = (sbyte)(1462148957 + (-state - 1462148878 - (ushort)(2838678446u % (uint)~counter >> 27)));
                    step = 45;
                    break;

                case 45:
                    step = 64;
                    break;

                case 46:
                    seed = -1844350305 % ~(sbyte)seed;
                    if ((uint)(shift * ((uint)counter > (uint)counter ? 1 : 0)) % 2201157632u % (uint)((int)key % (counter - 1915424799) << seed) > (uint)(-572755844 / (int)(~key ^ 2209359373u))) { step = 16; break; }
                    state = (sbyte)(24 + -((int)key / (25 + (2114163623 ^ shift))));
                    step = 0;
                    break;

                case 47:
                    state = (sbyte)((seed | -1967390950) - -1);
                    // Reloads the byte count in remaining before case 48 starts the loop that case
                    // 52 closes.
                    remaining = AD004B06.K6333086();
                    step = 48;
                    break;

                case 48:
                    if (-(-1530896676 % ~(state * shift)) / (3 << (int)key % seed) < 1093472311 >> 229493421 / (int)key >>> 27) { step = 59; break; }
                    // Reads a new index, which case 50 later looks up if control reaches it.
                    index = AD004B06.K42FE93E();
                    if (66622246 >>> ~(int)key < state) { step = 71; break; }
                    state = (sbyte)((uint)counter % (uint)((int)key ^ state) ^ 25u);
                    step = 0;
                    break;

                case 49:
                    state = (sbyte)(shift >>> (int)key >> shift);
                    step = 50;
                    break;

                case 50:
                    // Looks up index and passes the J12218AC result of that entry to H80E5739.
                    entry = KB89A51C.HD0F6727(index);
                    KB89A51C.H80E5739(entry.J12218AC());
                    state = (sbyte)(~(short)(-(int)key) + (int)((uint)(-(shift >> 14)) % uint.MaxValue));
                    if ((3288090720u & (uint)(shift << 24) % (uint)~(-879222608 / ~shift % seed)) != 0u) { step = 5; break; }
                    state = (sbyte)(51 + (-(1350843194 / ~shift) >> shift * 82968618 >> 27));
                    step = 0;
                    break;

                case 51:
                    state = (sbyte)(key / 2222647367u % (uint)~(shift * state << 14) - 49u);
                    // Lowers remaining by a computed amount; only the low byte of the difference
                    // is kept.
                    remaining = (byte)(remaining - (2530374756u + (3173891495u + ((uint)seed % 4113363465u | (uint)(1017295160 * state)) + ((uint)((int)(345629589u % (uint)~counter) / -801713985) & (uint)shift % (uint)state))));
                    step = 52;
                    break;

                case 52:
                    {
                        // Loops back to case 48 while the saved remaining is nonzero. state is
                        // flipped with -48 on every pass, including passes that loop back.
                        byte before = remaining;
                        state ^= -48;
                        if (before != 0) { step = 48; break; }
                        if (state << seed == 0) { step = 54; break; }
                        state = (sbyte)(counter ^ ((counter > 1628625302 ? 1 : 0) ^ -1215924192) + 1241882034);
                        state = (sbyte)((uint)(state + seed) / ~((uint)(counter >>> (byte)state) / (uint)(538710784 - (1505242124 - state))) ^ 63u);
                        step = 0;
                        break;
                    }

                case 53:
                    state = (sbyte)((uint)(-1757713406 << -1300212208 * (state & (int)key)) / ~((uint)(state >> 13) / 641191683u));
                    step = 12;
                    break;

                case 54:
                    if (counter - 1063217165 == 0) { step = 59; break; }
                    state = (sbyte)(4187083091u + (key * 3308349228u << shift));
                    step = 0;
                    break;

                case 55:
                    // Adds -420686371 and then subtracts -420686372, so state becomes the low byte
                    // of seed + 1.
                    state = (sbyte)(seed + -420686371 - -420686372);
                    remaining = AD004B06.K6333086();
                    step = 56;
                    break;

                case 56:
                    // As a uint, a negative shift is at least 4294967168, which divided by
                    // 2687571251 gives 1, while 0..127 gives 0. So key becomes 1 exactly when
                    // shift is negative.
                    key = (uint)shift / 2687571251u | 0u;
                    if ((seed >> shift) * -seed / ~state == 0) { step = 67; break; }
                    shift = (sbyte)(((int)(833432845u % ~key) | -225752292 + shift) >> 22);
                    state = (sbyte)(shift << (-321734688 & -(shift & -727413322)) ^ -114);
                    step = 0;
                    break;

                case 57:
                    {
                        state = (sbyte)(-893945457 >> (-1267769998 & (state | counter)) ^ -893945457);
                        // The reverse of case 1: the first value fetched feeds left and the second
                        // feeds right, both complemented.
                        F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
                        right = ~KB89A51C.AE0693AA().IBBB3532();
                        left = ~top.IBBB3532();
                        key = ~(110454805u >> (-1726805956 >> shift >>> 4));
                        if (((counter | (int)key / 1989525438) ^ (int)((uint)counter / (uint)~-shift)) != 0) { step = 13; break; }
                        state = (sbyte)((int)((uint)(state >> seed) % 2668469899u) >> -(-state) + 184847797 ^ 30);
                        step = 0;
                        break;
                    }

                case 58:
                    // counter is widened to int and lies in -32768..32767, so shifting it right by
                    // 19 gives 0 or -1.
                    state = (sbyte)(counter >> 19);
                    step = 59;
                    break;

                case 59:
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right | left));
                    shift = (sbyte)((ushort)(state / 521359935) % ~((uint)state / (uint)~(key < 2903888169u ? 1 : 0)) % (uint)(seed >> 27));
                    // The AND with a comparison result leaves 0 or 1, and the odd mask keeps that
                    // bit. State becomes 66 or 67, which case 0 maps to targets[31] = 58 or
                    // targets[32] = 60.
                    state = (sbyte)((4192658899u & (key & (uint)((uint)(seed + state) < (uint)state ? 1 : 0))) + 66u);
                    step = 0;
                    break;

                case 60:
                    state = (sbyte)(seed - (int)(1016930969u | 178797999u - key) + 1067300538);
                    remaining = (byte)(remaining - (1u ^ (3009799247u >> counter >> ((int)key ^ counter) / -1389728967) * (uint)state));
                    step = 61;
                    break;

                case 61:
                    {
                        byte before = remaining;
                        // key is flipped with this mask on every pass, before the remaining test
                        // sends control back to case 56.
                        key ^= 6930095u;
                        if (before != 0) { step = 56; break; }
                        counter = (short)(shift << (int)(2100668838u / (uint)~(shift * (int)((uint)shift % (uint)~state))));
                        if (seed == (state & 16784512)) { step = 19; break; }
                        // -state is nonzero exactly when state is nonzero, so only state 0 falls
                        // through to case 62.
                        if (-state != 0) { step = 20; break; }
                        step = 62;
                        break;
                    }

                case 62:
                    state = (sbyte)seed;
                    // ~-x equals x - 1, and counter << 24 has zero low 16 bits. The short cast
                    // therefore keeps only 65535, so index is always -1.
                    index = (short)(~-(counter << 24) + 65536);
                    step = 63;
                    break;

                case 63:
                    entry = KB89A51C.HD0F6727(index);
                    step = 64;
                    break;

                case 64:
                    shift = (sbyte)((shift ^ counter * 958032786 << state) >> 21);
                    if (51013382u + key == 0u) { step = 30; break; }
                    step = 65;
                    break;

                case 65:
                    // pending is replaced by the J12218AC result of the current entry, and case 66
                    // reads it next time it runs.
                    pending = entry.J12218AC();
                    if ((int)((byte)((counter | shift) & -48973823) / (uint)~(state << 19 & 1551)) < ((1695028141u < (uint)counter ? 1 : 0) << 22 | state >>> shift >> -1893625931 % ~counter)) { step = 1; break; }
                    state = (sbyte)((uint)(((-1626606310 >>> shift) - (1829406255 | counter)) / 917474976) % (uint)(state % 756800305 << shift % seed) + 67u);
                    step = 0;
                    break;

                case 66:
                    {
                        state = (sbyte)((-720358621 >> 1966535696 + (seed >> state) / 7409264) - -10991);
                        // Pairs one fresh value from AE0693AA (into right) with the stored pending
                        // (into left), both complemented.
                        F29A8F0A.PEAA23A2 other = pending;
                        right = ~KB89A51C.AE0693AA().IBBB3532();
                        left = ~other.IBBB3532();
                        step = 67;
                        break;
                    }

                case 67:
                    counter = (short)(2081374984 << (byte)(key / (uint)state) ^ (int)((uint)((uint)counter > key ? 1 : 0) & 3146347810u % (uint)seed % (uint)~counter));
                    if ((uint)((int)((uint)(-241592162 % (int)key >>> 26) / (uint)~(short)~state) > -486515831 ? 1 : 0) == (uint)((uint)shift > (uint)(shift >>> counter) ? 1 : 0) % (uint)~((uint)((byte)shift >>> 28) > 1911041u ? 1 : 0)) { step = 62; break; }
                    if ((int)key >= counter - -36954498) { step = 71; break; }
                    state = (sbyte)(1952891853u % ~((uint)(596952980 < (int)key ? 1 : 0) % 2047697456u) - 1952891820u);
                    step = 0;
                    break;

                case 68:
                    state = (sbyte)((sbyte)(-1274864895 >>> seed ^ (int)key) - -47);
                    // Keeps the OR of right and left in combined, so case 71 can add its integer
                    // to a freshly fetched one.
                    combined = new F29A8F0A.BF3E65B1(right | left);
                    step = 69;
                    break;

                case 69:
                    state = (sbyte)(1778960425 << (seed & counter) | (ushort)(-counter));
                    // state is widened to int first. A negative state keeps at least one set bit
                    // after >>>, because the count is masked to 0..31, so only a non-negative
                    // state can lead to case 35.
                    if (state >>> (int)key == 0) { step = 35; break; }
                    step = 71;
                    break;

                case 71:
                    {
                        // Adds a freshly fetched integer (uncomplemented) to the one held in
                        // combined, and sends the sum to H80E5739 as a BF3E65B1.
                        F29A8F0A.PEAA23A2 other = combined;
                        left = KB89A51C.AE0693AA().IBBB3532();
                        right = other.IBBB3532();
                        KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
                        if ((ushort)counter > (uint)~(counter & -1858684143)) { step = 45; break; }
                        state = (sbyte)(34 ^ (-1583590520 >>> (623155092 | counter)) * (int)((uint)((188586544 ^ counter) / (-258680419 * state)) % (uint)(850223506 % ~state)));
                        step = 0;
                        break;
                    }

                case 72:
                    state = (sbyte)((-1407167406 << shift) * (counter - (state << 7)) + 1317362024);
                    return;

                default:
                    return;
            }
        }
    }

    /// <summary>
    /// Runs a loop whose case is the ushort state modulo 5, so only cases 0 to 4 can occur and no
    /// default is needed. The method ends in case 1 when its test holds, or in case 4.
    /// </summary>
    private void D38F0CB8()
    {
        F29A8F0A.PEAA23A2 current = default;
        short low = default, mixed = default, offset = default, index = default;
        int count = default;
        // 56683 - 42343 is 14340, and 14340 % 5 is 0, so the first pass always runs case 0.
        ushort state = 56683;
        state = (ushort)(state + -42343);
        while (true)
        {
            switch (state % 5u)
            {
                case 0:
                    {
                        state = (ushort)(state * -366055384 - -784227531);
                        // Takes two values from AE0693AA: the first fetched receives the HCA004A9
                        // call and the second is its argument, so the call order decides which is
                        // which.
                        F29A8F0A.PEAA23A2 target = KB89A51C.AE0693AA();
                        current = KB89A51C.AE0693AA();
                        target.HCA004A9(current);
                        state = (ushort)((~state ^ state) & 1208430248 - (2090761380 + (state >>> 4)));
                        state = (ushort)(9994 + (state >> state + -484572396));
                        break;
                    }
                case 1:
                    state = (ushort)(62523 ^ state);
                    KB89A51C.AE0693AA();
                    // low comes from state, which was just remixed. Cases 2 and 3 use low as a
                    // divisor and as shift counts.
                    low = (short)(state % 3399334810u);
                    if ((byte)((int)(4138723858u % (uint)(low >> low)) % state) >= state % (uint)(state | low) - 380940938u)
                    {
                        // count is assigned only in case 4, which returns right after, so when
                        // this branch runs count still holds its default 0 and I6BBFA37 receives
                        // 0.
                        KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(count)));
                        return;
                    }
                    low = (short)(-944310375 >>> low / 1127237670);
                    offset = (short)(low - 1848950933);
                    // index is kept for case 2, which looks it up through HD0F6727.
                    index = (short)((state | (offset >> offset) / -1347438684) - 42008);
                    offset = (short)(-553720321 * state);
                    state = (ushort)(-751273417 % (-5701705 << (state ^ state)) + 4372849);
                    break;
                case 2:
                    state = (ushort)(42028u ^ (byte)state & (2319340174u & (1814094464u / (uint)low | 1854237071u)));
                    // current is replaced by the entry at index, and case 3 passes its J12218AC
                    // result to H80E5739.
                    current = KB89A51C.HD0F6727(index);
                    mixed = (short)(-449154904 & -1120136703 / (offset + -1525476593));
                    state = (ushort)(33438u ^ (uint)mixed % 1295363120u);
                    break;
                case 3:
                    state = (ushort)(state + 25237 - 16645);
                    KB89A51C.H80E5739(current.J12218AC());
                    mixed = (short)~(-1517240795 - offset << low >>> (ushort)low);
                    state = (ushort)(1313619 ^ (-88466520 - -1051642292 / mixed) / ((-1874963840 & offset) % mixed));
                    break;
                case 4:
                    state = (ushort)((uint)mixed % 4009936775u - 284988407u);
                    // count is read from AD004B06.B60820A5 and immediately wrapped, through
                    // I6BBFA37, in the D6292AA6 handed to KB89A51C before returning.
                    count = AD004B06.B60820A5();
                    KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(count)));
                    return;
            }
        }
    }
}
