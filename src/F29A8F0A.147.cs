/*
 * Two private methods of the partial class F29A8F0A each run an endless loop over a switch, where
 * an integer label picks the case to run and a running state value, reduced through a byte table
 * in case 0, picks the label after that. ExecuteIntegerHandler works on 32-bit values. It takes
 * operands from AD004B06 calls and values from KB89A51C.AE0693AA or from KB89A51C.HD0F6727 by
 * slot, combines them with bitwise and arithmetic operators, and hands results to
 * KB89A51C.H80E5739 or stores them with KB89A51C.L89DBB34. ExecuteLongHandler follows the same
 * scheme with 64-bit values read through I70C8989 and wrapped in G430389D. Both leave only by
 * returning from inside the loop, and the values passed between cases live in locals declared
 * before it, so the order in which cases run decides what each case reads.
 */
using System;

public partial class F29A8F0A
{
    /// <summary>
    /// Runs the 32-bit switch loop: each case updates state, may build or fetch a PEAA23A2 value,
    /// and then either sets the next label directly or sets label 0 so the dispatch table chooses
    /// it from state.
    /// </summary>
    private void ExecuteIntegerHandler()
    {
        // mix, aux, word and scratch are mixed into state and into branch conditions; word and
        // scratch also feed some result values, as in case 45.
        uint mix = 0;
        int aux = 0;
        ushort word = 0;
        // slot is filled from AD004B06.G3B02E80 or computed, and then picks which value
        // KB89A51C.HD0F6727 returns or where KB89A51C.L89DBB34 stores.
        short slot = 0;
        F29A8F0A.PEAA23A2 current = null;
        // first and second carry the two operands from the case that reads them to the case that
        // combines them. Several cases store bitwise complements here, so the combining case's
        // operator acts on ~a and ~b rather than on a and b.
        int first = 0, second = 0;
        uint raw = 0;
        // flag holds a byte from AD004B06.I0B8C49A (case 4); case 9 reduces it and case 10 sends
        // control back to case 5 while it is nonzero.
        byte scratch = 0, flag = 0;
        // Each of these holds a value built or fetched in one case and read in a later one:
        // combined is set in case 14 or 51 and read in 15 and 54, fetched in 20 and read in 21,
        // operandValue in 27 and read in 30, and so on. A later case reading one that no earlier
        // case set would see null.
        F29A8F0A.PEAA23A2 combined = null, fetched = null, operandValue = null, fetchedAgain = null, sumValue = null, byteValue = null, maskValue = null, shiftedValue = null;
        // Starting state; every later state is derived from it and from the other locals, so
        // changing this constant changes which cases run.
        uint state = 686134244u;
        // operand starts as a byte computed from the initial state. Case 63 wraps whatever operand
        // holds when it runs, and cases 38 and 50 overwrite it.
        byte operand = (byte)(((int)(3186582492u << (int)state) >> -((int)state << 30) + -324158299) + 17321493);
        // Maps state % 33 to a case label: the 33 entries are the labels that case 0 can select,
        // for example index 0 gives case 63 and index 32 gives case 61, which returns.
        ReadOnlySpan<byte> dispatch = new byte[] { 63, 1, 4, 6, 8, 9, 10, 11, 13, 15, 16, 17, 18, 22, 24, 26, 27, 30, 32, 36, 37, 38, 40, 42, 45, 48, 51, 53, 55, 56, 58, 59, 61 };
        int label;
        // Picks the first case: label 5 directly, or a recomputed state that case 0 then maps
        // through the table.
        if (-5 % (int)(2360806333u / (state | 1149735322u)) != 0)
        {
            label = 5;
        }
        else
        {
            state = ((uint)(-(781914112 / (int)(state & 2466788153u))) ^ state / 2746727358u >> 0) - 4158991802u;
            label = 0;
        }

        // Every case ends with continue or return, so the loop leaves only through the return in
        // case 29 or the one in case 61.
        while (true)
        {
            switch (label)
            {
                case 0:
                    // state % 33u is always 0 to 32, so the index stays inside the 33-entry table;
                    // for example a state of 3 selects dispatch[3], which is case 6.
                    label = dispatch[(int)(state % 33u)];
                    continue;
                case 63:
                    state = 686134244u + (uint)((int)(~(state & 579869966u) + state) > (int)state ? 1 : 0);
                    // Wraps the current operand byte in an LFA9FE92 and hands it to
                    // KB89A51C.H80E5739 before state is recomputed.
                    KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(operand));
                    if ((int)(state / state) <= ~(1170085275 % (int)state << (int)state - ((int)state >> 21))) { label = 3; continue; }
                    state = 1160956303u | state | ((uint)(3 % (int)(state | 2736198926u)) | state);
                    state = 3686629269u - (4235430533u << ~(int)state) ^ 3011922966u;
                    label = 0;
                    continue;
                case 1:
                    state = (state % state ^ (byte)state) + 686134113u;
                    label = 2;
                    continue;
                case 2:
                    label = 44;
                    continue;
                case 3:
                    if (3895966231u % ~(1468008977u / (state % 1476654366u)) < (uint)((int)((uint)(short)state % state) % (int)(1471211836u & state))) { label = 60; continue; }
                    state = (4294921984u >> 522559374 / (int)state) + 263728910u;
                    label = 0;
                    continue;
                case 4:
                    state = 248498976u + state * state % 1830126117u;
                    // Loads the byte that later gates the loop through cases 5 and 10; it is read
                    // here once and then changed only by the subtraction in case 9.
                    flag = AD004B06.I0B8C49A();
                    label = 5;
                    continue;
                case 5:
                    // Multiplying by zero clears state, so the next lines compute fixed values:
                    // scratch becomes (byte)(65535 >>> 0) = 255, 255 >>> 255 shifts by 255 & 31 =
                    // 31 and gives 0, and state becomes -26600 % 10779570 + 378732788 = 378706188.
                    // That value % 33 is 3, so case 0 always continues at case 6.
                    state *= 0u;
                    scratch = (byte)((ushort)~state >>> (int)state);
                    state = (uint)((-26600 >> (scratch >>> scratch)) % 10779570 - -378732788);
                    label = 0;
                    continue;
                case 6:
                    // Arriving from case 5 with state 378706188 and scratch 255, the sum is
                    // 3916261363 + 378705933 = 2^32, which wraps state to 0.
                    state = 3916261363u + (state - scratch);
                    label = 7;
                    continue;
                case 7:
                    // Takes a slot number from AD004B06.G3B02E80 for the HD0F6727 lookup in case 8
                    // or 18. With state 0 coming from case 6, scratch becomes 0 and 0 -
                    // 3727818752u wraps to 567148544, which is not greater than 1245760835, so
                    // control goes to the recompute line below.
                    slot = AD004B06.G3B02E80();
                    scratch = (byte)state;
                    if (state - 3727818752u > (uint)(scratch ^ 1245760835)) { label = 19; continue; }
                    state = (uint)(-671388319 ^ -(973422739 / (int)~state) / (int)~(state >> (scratch & scratch & (int)state)));
                    label = 0;
                    continue;
                case 8:
                    state = (uint)((int)(scratch % (state - 3970957346u | 2871412280u)) % 1773805849);
                    // Fetches the value for the current slot; case 9 passes its J12218AC result
                    // on, and case 20 keeps that result in fetched.
                    current = KB89A51C.HD0F6727(slot);
                    state = (uint)((int)(scratch ^ state) / -1128839240 >> (ushort)(scratch % ~scratch) & -1481877836);
                    if ((uint)(scratch % ~-(int)state) < state % (uint)(-(int)(4163850769u | state) | 774369082)) { label = 20; continue; }
                    state = 4263318751u ^ (state | 3574215475u >> 2040210088 * (scratch ^ -407436660));
                    label = 0;
                    continue;
                case 9:
                    state = (uint)(scratch - scratch % ~(scratch % (int)state));
                    // Hands on the J12218AC result of the slot value fetched in case 8, 18, 24 or
                    // 57.
                    KB89A51C.H80E5739(current.J12218AC());
                    flag = (byte)(flag - (~state ^ 2681152806u ^ 1613814488u));
                    aux = ((int)(state - state) >> 26 | -2002724467) / 967760311;
                    state = (uint)(~(~aux - aux) + 331089703);
                    label = 0;
                    continue;
                case 10:
                    state = (uint)((scratch | aux) * 805553163 ^ -1611106326);
                    // The flag is copied before state is changed. A nonzero copy sends control
                    // back to case 5, which restarts the fixed sequence traced there.
                    byte pendingFlag = flag;
                    state ^= 686134244u;
                    if (pendingFlag != 0) { label = 5; continue; }
                    if (363966266 >> aux <= aux * -1833328605) { label = 35; continue; }
                    state = 3494082424u + (1261771943u | 2651305491u << ((int)state > (aux ^ -533992697) ? 1 : 0));
                    label = 0;
                    continue;
                case 11:
                    state = (uint)(18251u > (uint)((int)(state % (uint)aux) + aux < 1072876029 ? 1 : 0) ? 1 : 0) - 3608833053u;
                    // Two values come from KB89A51C.AE0693AA in turn. The one fetched first is
                    // kept in popped and ends up, complemented, in second; the one fetched second
                    // ends up, complemented, in first.
                    F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
                    first = ~KB89A51C.AE0693AA().IBBB3532();
                    second = ~popped.IBBB3532();
                    label = 12;
                    continue;
                case 12:
                    scratch = (byte)((uint)(-1959644123 % (int)state) / state);
                    if (-1260401414 >> ((aux & 1034388273 << scratch) == (-1223695210 ^ aux) ? 1 : 0) == 0) { label = 33; continue; }
                    state = (uint)(-1793805930 / scratch < ((aux < aux / 227093803 ? 1 : 0) ^ 1488146312) ? 1 : 0) + 388569265u;
                    label = 0;
                    continue;
                case 13:
                    state = (uint)(-1659172607 >> (int)state) % (uint)aux ^ 3608835234u;
                    label = 14;
                    continue;
                case 14:
                    // ORing the complements stored in case 11 gives ~(a & b), for example a = 12
                    // and b = 10 give ~12 | ~10 = ~8 = -9.
                    combined = new F29A8F0A.BF3E65B1(first | second);
                    scratch = (byte)(-(-508917326 >>> (int)state) % -525450845 | (int)state & (scratch - -2010033406) * -1003819468);
                    word = (ushort)~-((int)state / 1411852184);
                    // Alternates aux between 0 and 1 when it holds one of those; other values move
                    // to 1 minus themselves.
                    aux = 1 - aux;
                    if (~(scratch / ~(scratch >>> -(int)state)) == 0) { label = 28; continue; }
                    state = 2945407020u + (983801273u / (uint)aux ^ (uint)(19621 * aux));
                    label = 0;
                    continue;
                case 15:
                    state = (uint)(((ushort)((aux & -1801360488) % word) >> (scratch >> 28) - aux) - -686134244);
                    // Copies combined so that first can be taken from KB89A51C.AE0693AA and second
                    // from the value built in case 14 or 51.
                    F29A8F0A.PEAA23A2 combinedValue = combined;
                    first = KB89A51C.AE0693AA().IBBB3532();
                    second = combinedValue.IBBB3532();
                    word = (ushort)(-(0 - aux) << (378159367 + (int)state ^ scratch / (word ^ 1805221543)));
                    if ((uint)((-1985346003 >>> aux) + (int)state ^ (-1299221337 > aux ? 1 : 0) / -124343922) % (uint)(word % scratch & 678545882) == 0u) { label = 54; continue; }
                    state = scratch - (2835630898u & (uint)aux / (uint)aux) % (uint)(word << (aux >>> word)) + 3080426427u;
                    label = 0;
                    continue;
                case 16:
                    state = 2675836740u ^ state;
                    // Adds first and second and hands the sum on as a BF3E65B1. In C#'s default
                    // unchecked context the int sum wraps, so int.MaxValue + 1 gives int.MinValue.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first + second));
                    if (-880540369 >> ((int)state >> (-552228692 | (int)state)) == 0) { label = 34; continue; }
                    state = (uint)(-1377 ^ -1986588496 % word ^ 344099859);
                    label = 0;
                    continue;
                case 17:
                    state = (uint)((aux >> ((int)state >> 11) + -word) * scratch ^ 686134244);
                    slot = AD004B06.G3B02E80();
                    aux = -(-979288673 / (int)state) << scratch >> (short)aux;
                    state = (uint)((short)~(scratch >>> (int)(word / 656092418u)) + -602295170);
                    label = 0;
                    continue;
                case 18:
                    state = 62231847u + (623896253u ^ word);
                    // Fetches the slot value for case 20, which reads its J12218AC result into
                    // fetched.
                    current = KB89A51C.HD0F6727(slot);
                    label = 19;
                    continue;
                case 19:
                    aux = scratch;
                    // aux takes scratch's 0 to 255 value before it is mixed into the branch tests
                    // below.
                    if ((uint)(scratch << ((int)~state == -325772644 - word ? 1 : 0)) >= (state + scratch >> 1387738299 - scratch) - (uint)((sbyte)word > 0 ? 1 : 0) + 3584397215u) { label = 44; continue; }
                    state = ((uint)(aux - scratch) ^ state) >> (int)(scratch % 1005580255u);
                    if ((uint)(sbyte)state < (uint)(aux - 1594631843)) { label = 46; continue; }
                    label = 20;
                    continue;
                case 20:
                    // Keeps the slot value's J12218AC result for case 21, which pairs it with a
                    // value from KB89A51C.AE0693AA.
                    fetched = current.J12218AC();
                    label = 21;
                    continue;
                case 21:
                    mix = (uint)(-(int)((uint)(scratch / -616861258) + (word - (2333584787u >> scratch))));
                    if (((uint)~word / scratch ^ 2788868527u) == 0u) { label = 12; continue; }
                    state = 503930016u >> (aux >> aux);
                    F29A8F0A.PEAA23A2 fetchedValue = fetched;
                    // Both operands are complemented: second from the value returned by
                    // KB89A51C.AE0693AA, first from the value kept in case 20.
                    second = ~KB89A51C.AE0693AA().IBBB3532();
                    first = ~fetchedValue.IBBB3532();
                    mix = (uint)(-112718223 > (int)(state | 1276039177u & state) ? 1 : 0) >> ~aux;
                    if ((uint)((aux | (int)mix) / (int)(590773563u / (uint)aux) | -1019607531) > state * state) { label = 60; continue; }
                    state = (uint)(byte)(1999271987 % (int)~mix) >> 0 ^ 3523950487u;
                    label = 0;
                    continue;
                case 22:
                    state = ((4064911950u | (byte)mix) & 3221612467u) * 1152816288u - 2816366215u;
                    // ANDs the two operands; when they still hold the complements from case 21 or
                    // 36, the result is ~(a | b), for example a = 12 and b = 10 give ~14 = -15.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(second & first));
                    scratch = (byte)(word + -1062363457);
                    label = 23;
                    continue;
                case 23:
                    scratch = (byte)((scratch >>> scratch) % ~scratch);
                    if (1815134003 + scratch / (int)state == 0) { label = 39; continue; }
                    mix = ~(1601836285u % (uint)(-208056404 + word));
                    slot = (short)(756434466 * word + -378679297);
                    scratch = (byte)((scratch / 492422610u | 3289366583u) >> 0);
                    state = (uint)(-534522339 ^ (((int)(2092230150u % scratch) == (-1784950764 | scratch) ? 1 : 0) + word) % -435362154);
                    label = 0;
                    continue;
                case 24:
                    state = (uint)(~(short)(aux ^ 1857063563 & aux) - -3937054);
                    // Fetches the slot value that case 26 reads through J12218AC into
                    // fetchedAgain.
                    current = KB89A51C.HD0F6727(slot);
                    label = 25;
                    continue;
                case 25:
                    if (-(int)(1109366165u % word) * (-1667270014 - aux | 638237960 | (int)mix) == 0) { label = 29; continue; }
                    if (((uint)(56556539 << (aux & aux)) % (uint)aux & mix) > state) { label = 44; continue; }
                    state = uint.MaxValue * scratch - 920841768u;
                    label = 0;
                    continue;
                case 26:
                    state = ((uint)word >> 12 | (uint)(aux / -468186320 < (int)mix ? 1 : 0)) ^ 3936952u;
                    // Keeps this J12218AC result for case 30, where it supplies second.
                    fetchedAgain = current.J12218AC();
                    if (mix == 0u) { label = 2; continue; }
                    state = (uint)(-1273109100 ^ scratch >> ~(aux + (int)mix) << ((uint)((int)state % -292339045 * aux) > 3247364407u ? 1 : 0));
                    label = 0;
                    continue;
                case 27:
                    state = (byte)(8194 << (int)mix) + 3936945u;
                    // Reads an int from AD004B06.O0096E95; the BF3E65B1 built from it below
                    // becomes the operandValue that case 30 reads.
                    second = AD004B06.O0096E95();
                    mix = (uint)(aux >>> (ushort)(-1289072358 % (int)(4145062659u ^ state)));
                    if (((byte)(scratch << 28) & (short)(mix >> word)) != 0) { label = 14; continue; }
                    operandValue = new F29A8F0A.BF3E65B1(second);
                    label = 28;
                    continue;
                case 28:
                    if (~((int)mix / -1976111340 % -1475037935) > (word > (int)((967955879u / word << 3) % state) ? 1 : 0)) { label = 21; continue; }
                    label = 29;
                    continue;
                case 29:
                    // One of two exits: the method returns here when the computed 0-or-1 result
                    // ANDed with word is nonzero, that is, when the comparison holds and word is
                    // odd.
                    if (((state << scratch << ((int)state >>> 7) == (uint)(-(int)state == (int)mix ? 1 : 0) ? 1 : 0) & word) != 0) return;
                    if (word / -639065363 > 1135136260 % ((int)(~state ^ 0u) % -102681425)) { label = 31; continue; }
                    state = (uint)((0 >> (int)(61960627u % scratch)) + 973607960);
                    label = 0;
                    continue;
                case 30:
                    state = 3393436093u + (state % 2701961632u ^ 267406564u >> (word | (int)mix << 8));
                    // second comes from the value kept in case 26 and first from the one built in
                    // case 27, ready for case 33 or 37 to combine.
                    F29A8F0A.PEAA23A2 operandCopy = operandValue;
                    second = fetchedAgain.IBBB3532();
                    first = operandCopy.IBBB3532();
                    aux = -1442018796 ^ (int)mix % (int)(2670641927u / scratch);
                    label = 31;
                    continue;
                case 31:
                    if ((int)(mix >> (int)state / 36908447) % 923462030 != 0) { label = 25; continue; }
                    state = (uint)((int)(103953438u % (state * word * 2021698582u)) > (int)(2083081780u ^ (uint)aux % (uint)(aux | scratch)) ? 1 : 0) + 580951322u;
                    label = 0;
                    continue;
                case 32:
                    state = ((uint)((int)state > -scratch >>> 8 ? 1 : 0) << (int)((uint)(aux & 1143802016) % ~mix)) - 4291030344u;
                    label = 33;
                    continue;
                case 33:
                    // Adds the operands as in case 16, with the same wrapping on overflow, and
                    // keeps the result for case 36 instead of handing it on.
                    sumValue = new F29A8F0A.BF3E65B1(second + first);
                    label = 34;
                    continue;
                case 34:
                    // The cast keeps the low byte of state and sign-extends it, so a state ending
                    // in 0xFF gives aux = -1 and one ending in 0x7F gives 127.
                    aux = (sbyte)state;
                    label = 35;
                    continue;
                case 35:
                    scratch = (byte)((short)(scratch >> (int)state) + ((int)state >> 31 ^ scratch) >>> scratch);
                    if ((uint)aux <= (uint)(-1230116674 % ~scratch >> ((int)mix & scratch) << ~(scratch & -1752971330 >> (int)mix))) { label = 23; continue; }
                    mix = word ^ 405582905u;
                    if ((int)(1469102979u / ((mix << 15) * 3489712868u)) % (int)state == 0) { label = 50; continue; }
                    state = 211871287u / (uint)((aux >> (int)mix) / ~(3818441639u < word / (uint)aux ? 1 : 0)) + 1541372664u;
                    label = 0;
                    continue;
                case 36:
                    state = ((3683405875u >> (int)mix ^ 1897739199u) << 15 | state >> 0 << 1) ^ 3654668519u;
                    // Complements the sum kept in case 33 and a value from KB89A51C.AE0693AA, so a
                    // later AND in case 22 or 37 gives ~(a | b).
                    F29A8F0A.PEAA23A2 sumCopy = sumValue;
                    second = ~KB89A51C.AE0693AA().IBBB3532();
                    first = ~sumCopy.IBBB3532();
                    scratch = (byte)(word % 2786918032u);
                    if ((word | -1155150714) == 0) { label = 14; continue; }
                    scratch = (byte)((int)mix / (int)(uint.MaxValue % mix) - (~(1653689023 + scratch) + (406040594 ^ word)));
                    if ((int)(1001859098u & mix) % 1419278386 >>> (byte)(402354911 * word) == 0) { label = 49; continue; }
                    mix = (uint)(aux ^ scratch);
                    label = 0;
                    continue;
                case 37:
                    // The AND result is kept as maskValue; case 42 reads it back as an unsigned
                    // value through C52F8EA1.
                    maskValue = new F29A8F0A.BF3E65B1(second & first);
                    state = (uint)(aux | 511134551);
                    state = (uint)(-(671422861 % (int)~(938867440u / (mix << 26))) - 191843008);
                    label = 0;
                    continue;
                case 38:
                    state = (uint)(-(int)mix - 235);
                    // Replaces operand with a byte from AD004B06.I0B8C49A, which case 40 wraps as
                    // LFA9FE92 and case 51 wraps as IB9D9A21.
                    operand = AD004B06.I0B8C49A();
                    label = 39;
                    continue;
                case 39:
                    scratch = (byte)(~(state ^ 305005572u) - state);
                    state = (uint)(2618163486u > (uint)(scratch % word) ? 1 : 0) + 1938133185u;
                    label = 0;
                    continue;
                case 40:
                    state = ~(uint)(state < 838982179u ? 1 : 0) >> ((780679464 ^ -(int)mix) << 0) ^ 3221225472u;
                    // Keeps the operand wrapped as LFA9FE92 for case 42, which reads its int value
                    // into second.
                    byteValue = new F29A8F0A.LFA9FE92(operand);
                    label = 41;
                    continue;
                case 41:
                    scratch = (byte)((word + -534109948 >>> aux) - ((aux | 1932135082) << 9));
                    if (mix / 3481452181u == 0u) { label = 21; continue; }
                    state = 3985619352u / (mix + 2424500106u) / 122u - 3815080778u;
                    label = 0;
                    continue;
                case 42:
                    state = 3871108156u ^ mix ^ 3871108309u;
                    F29A8F0A.PEAA23A2 byteCopy = byteValue;
                    // raw takes maskValue's C52F8EA1 result and second takes byteValue's IBBB3532
                    // result; case 45 shifts one by an amount computed from the other.
                    raw = maskValue.C52F8EA1();
                    second = byteCopy.IBBB3532();
                    label = 44;
                    continue;
                case 44:
                    mix = (mix % scratch & (ushort)aux) % 1174405120u & (uint)((int)(((uint)word >> aux) * (uint)(aux >> (int)state)) >> -word);
                    if ((uint)(((int)((mix << 8) + state % (uint)aux) >> 8) / -77603085) > (uint)((int)state * ((int)(word * mix) >> 2))) { label = 34; continue; }
                    state = scratch ^ 3856163547u ^ 2270586018u;
                    label = 0;
                    continue;
                case 45:
                    state = 4294967294u + (uint)(3391292058u % state > 3297366204u / ~mix ? 1 : 0);
                    // The unsigned right shift uses only the low five bits of its count, so a
                    // count of 33 shifts by 1; for example raw 0x80000000 shifted by 1 gives
                    // 0x40000000 with no sign fill.
                    shiftedValue = new F29A8F0A.BF3E65B1((int)raw >>> (second & ~(short)(-1063753075 | (mix > scratch ? 1 : 0)) - -27309));
                    scratch = (byte)((word << 0) + -123519574);
                    if ((uint)~(scratch | 872415232) < (mix | scratch)) { label = 7; continue; }
                    label = 46;
                    continue;
                case 46:
                    slot = (short)(-(1980690450 + ((int)state | aux)) + 1980755984);
                    mix |= 823522189u;
                    label = 47;
                    continue;
                case 47:
                    state = 2200013317u >> ((int)(mix / mix) << (714513807 >>> (int)mix * aux));
                    // The shifted value becomes current, the value case 49 passes with slot to
                    // KB89A51C.L89DBB34.
                    current = shiftedValue;
                    state = (uint)(-870272987 / (aux & 926827320) >>> (word << 24)) % ~(scratch / 2436383648u);
                    if (mix >> word / scratch == 0u) { label = 44; continue; }
                    state = (uint)((word << 1 & -869144062 % (int)mix) - scratch) / (uint)(-2060412396 >> ~(int)mix >>> 25) - 3755939955u;
                    label = 0;
                    continue;
                case 48:
                    state = (uint)(scratch >> 1 > 698296615 ? 1 : 0);
                    label = 49;
                    continue;
                case 49:
                    // Stores current under slot; slot and current are whatever earlier cases last
                    // assigned.
                    KB89A51C.L89DBB34(slot, current);
                    label = 50;
                    continue;
                case 50:
                    if ((scratch & aux) < (short)(-(int)mix) >>> -596845608 - word) { label = 37; continue; }
                    // Overwrites operand with a computed byte, so a later case 40, 51 or 63 wraps
                    // this value.
                    operand = (byte)(252550315 % (aux | -686446312) ^ (short)((uint)word / (uint)word) ^ -49);
                    word = (ushort)(1270619696u / ~(state >> ((int)(mix / 1966008734u) & aux >>> 10)));
                    if ((uint)(aux >>> 25 << 631500978 / (int)~(4013050516u / ~(word % (uint)~word))) < (uint)(19005 % (int)(mix - (2894087953u ^ mix)))) { label = 52; continue; }
                    mix &= 7869u;
                    if ((uint)(-(int)(548266157u + state - 22786u)) >= (uint)(-scratch - aux / (691533596 * (scratch * aux)))) { label = 37; continue; }
                    word = (ushort)((-1062259521 ^ scratch) % ~word - (-106615543 + 1687992762 % aux << ((3082486955u & mix) < 3266168835u ? 1 : 0)));
                    state = (uint)(244592032 ^ (byte)(-1977462522 + word ^ aux / (int)mix) * (scratch % 607009146));
                    label = 0;
                    continue;
                case 51:
                    state = (uint)((uint)((int)((826209034u | mix) * 512776475u) > -581153554 ? 1 : 0) > (uint)((int)mix & (-1281823438 & scratch) - (int)(state * 2780034475u)) ? 1 : 0);
                    // The sbyte cast reinterprets the operand byte as signed, so 200 becomes -56
                    // and 127 stays 127 before it is wrapped in IB9D9A21.
                    combined = new F29A8F0A.IB9D9A21((sbyte)operand);
                    label = 52;
                    continue;
                case 52:
                    if (449928677 % (int)mix == ~((26631694 >>> aux) / -1457338439)) { label = 41; continue; }
                    scratch = (byte)(word >>> 14);
                    state = 1293252053u + (state + 25465u);
                    label = 0;
                    continue;
                case 53:
                    state = (uint)(-(int)((uint)scratch >> 9) << word);
                    label = 54;
                    continue;
                case 54:
                    F29A8F0A.PEAA23A2 combinedCopy = combined;
                    // first comes from KB89A51C.AE0693AA and second from combined, the same
                    // pairing as case 15, for the addition in case 16 or 55.
                    first = KB89A51C.AE0693AA().IBBB3532();
                    second = combinedCopy.IBBB3532();
                    if (!((1497148221u > (uint)(word == 691903673 ? 1 : 0) % 942153354u ? 1 : 0) > 0)) { label = 47; continue; }
                    state = (uint)((aux | 145585) - 2042788609);
                    label = 0;
                    continue;
                case 55:
                    state = 4282442903u + ((uint)(-811659495 << aux) % mix + (3205684373u >> -(int)state));
                    // Hands on the wrapped sum of the operands loaded in case 15 or 54, then reads
                    // a fresh slot for case 57.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first + second));
                    slot = AD004B06.G3B02E80();
                    word = (ushort)((uint)aux / (uint)(-1046202188 / (int)mix) >> (1451264942 == (int)mix % (int)mix ? 1 : 0) - word);
                    state = ((scratch ^ state) + ((uint)word << 10) & ((uint)(84331414 > aux ? 1 : 0) & 1488546438u)) + 2981097005u;
                    label = 0;
                    continue;
                case 56:
                    state = (uint)(607080630 / (ushort)mix - 127833);
                    label = 57;
                    continue;
                case 57:
                    current = KB89A51C.HD0F6727(slot);
                    // Fetches by slot and hands on the J12218AC result in one step, as case 8
                    // followed by case 9 does.
                    KB89A51C.H80E5739(current.J12218AC());
                    mix = (uint)((int)state / ~word & scratch);
                    if ((uint)((int)(mix + state) % (int)~state) % (uint)~(733822909 >>> ~(int)mix - 638664100 * (int)state) != 0u) { label = 28; continue; }
                    state = (uint)((int)(3506985494u / (uint)aux) % -202609233 ^ -1683153622);
                    label = 0;
                    continue;
                case 58:
                    state = (uint)((short)(scratch / 3695123995u == 2612768135u ? 1 : 0) >>> 0);
                    // Reads an int from AD004B06.O0096E95; case 60 wraps whatever second holds
                    // then and hands it on.
                    second = AD004B06.O0096E95();
                    aux = (int)((uint)(-(-(int)(2551065895u & mix))) % (uint)(-aux));
                    if (!(word < (scratch | state % (uint)~word))) { label = 46; continue; }
                    state = (uint)((766708282 & ((int)state >> scratch) * 43) - -1982173741);
                    label = 0;
                    continue;
                case 59:
                    state = 993179180u * mix;
                    label = 60;
                    continue;
                case 60:
                    // Wraps second as a BF3E65B1 and hands it to KB89A51C.H80E5739.
                    KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(second));
                    if ((1837645966 >>> aux / ~word) % ((2091961774 >>> scratch) / (scratch < 1277912221u ? 1 : 0)) / 572717713 != 0) { label = 57; continue; }
                    state = 3250339916u ^ scratch % 1075203881u / 1794570639u;
                    label = 0;
                    continue;
                case 61:
                    state = 2643082414u * mix / (uint)~aux;
                    // Second exit, reached through dispatch index 32; state is updated first, but
                    // nothing reads it after the return.
                    return;
            }
        }
    }

    /// <summary>
    /// Runs the 64-bit counterpart of the loop above, with a ushort state and an 18-entry table.
    /// Operands are read through I70C8989 and results are wrapped in G430389D.
    /// </summary>
    private void ExecuteLongHandler()
    {
        short slot = 0;
        F29A8F0A.PEAA23A2 current = null;
        long left = 0;
        // word is a signed 16-bit value mixed into state and branch tests; casts to short and
        // ushort keep only the low 16 bits, so 70000 becomes 4464.
        short word = 0;
        long right = 0;
        // flag gates the loop through case 11, as in the 32-bit method; cases 5 and 14 load it and
        // cases 9 and 20 reduce it.
        byte flag = 0;
        // fetched is set in case 24 and read in case 26; fetchedAgain is set in case 28 and read
        // in case 29.
        F29A8F0A.PEAA23A2 fetched = null, fetchedAgain = null;
        ushort state = 1;
        // Maps state % 18 to a case label; the 18 entries cover indexes 0 to 17, for example index
        // 0 gives case 32 and index 17 gives case 30.
        ReadOnlySpan<byte> dispatch = new byte[] { 32, 1, 2, 3, 5, 7, 8, 9, 10, 12, 18, 20, 22, 24, 26, 28, 29, 30 };
        int label;
        // With state 1 the shift count is -1869152589 & 31 = 19, so 1 << 19 = 524288 and
        // -1650788823 / 524288 = -3148, which is nonzero. Control therefore takes the else branch.
        if (-1650788823 / (state << (-1869152590 + state) * state) == 0)
        {
            label = 21;
        }
        else
        {
            // From state 1: ~1 as uint is 4294967294, the divisor is (uint)-945298409 =
            // 3349668887, the remainder is 945298407, and subtracting 945291081 leaves 7326. Since
            // 7326 % 18 is 0, the first case run is 32.
            state = (ushort)((uint)~state % (uint)(-945298409 - (430455840 & state / 1176852901)) - 945291081u);
            label = 0;
        }

        while (true)
        {
            switch (label)
            {
                case 0:
                    // A ushort state % 18 is always 0 to 17, so the lookup stays inside the table.
                    label = dispatch[state % 18];
                    continue;
                case 32:
                    state = (ushort)(680095967 + 322352159 * state);
                    // Reads the slot used by case 2's store and by the HD0F6727 lookups in cases
                    // 8, 19, 23 and 28.
                    slot = AD004B06.G3B02E80();
                    word = (short)((int)(state % (uint)(state * state)) / state + 591052596);
                    if ((1017969942 >>> -147532877 * word) % ~((-1995252943 & (state & word)) * (word * (state % 1905765297))) != 0) { label = 4; continue; }
                    label = 0;
                    continue;
                case 1:
                    // Takes a value from KB89A51C.AE0693AA into current; case 2 stores it under
                    // slot.
                    current = KB89A51C.AE0693AA();
                    if ((uint)word / (uint)(word % 1026959258 / state | word % word) == 0u) { label = 23; continue; }
                    state = (ushort)(49113 + (-205654608 >>> word % 145238));
                    label = 0;
                    continue;
                case 2:
                    state = (ushort)((word & 639403827 - word) / (-1145466829 | state) % -207770561 - -1);
                    // Stores current under the slot read in case 32, 7, 17 or 27.
                    KB89A51C.L89DBB34(slot, current);
                    if (-state % -1 != ((state + word) % ((-1364977010 ^ word) + -72532814) ^ state)) { label = 4; continue; }
                    state = (ushort)(2088128252 + word);
                    state = (ushort)(36741u ^ (uint)(word & word % state) % ((uint)word / state));
                    label = 0;
                    continue;
                case 3:
                    state = (ushort)(1470219106 ^ (word * -109860117 >>> state ^ (int)((uint)word % 2855711790u)));
                    label = 19;
                    continue;
                case 4:
                    if (~(word & 30745) >= -(int)((uint)(word | state) / (uint)word / state)) { label = 25; continue; }
                    state = (ushort)(-42354 ^ word);
                    label = 0;
                    continue;
                case 5:
                    state = (ushort)((221278511 ^ ((int)(state % 2877488946u) ^ word)) + ~-word / 471929905 + 221303904);
                    // Loads the flag that case 11 tests and cases 9 and 20 reduce.
                    flag = AD004B06.I0B8C49A();
                    label = 6;
                    continue;
                case 6:
                    if ((word < word ? 1 : 0) == word) { label = 11; continue; }
                    state = (ushort)(((word | word ^ state) ^ -1350565888) / (int)~((uint)(word * 422028184 + word * -1163939947) % (uint)(short)state));
                    if ((uint)(-state & (1428594748 ^ (state ^ -1131300973))) <= (uint)((byte)state | state - -53792654 % word)) { label = 23; continue; }
                    state = (ushort)((state - -402653184 >>> 300293930 / state) - -917);
                    label = 0;
                    continue;
                case 7:
                    state = (ushort)((uint)((0 + (-996535641 << word)) % (ushort)word) % 3025836503u - 17857u);
                    slot = AD004B06.G3B02E80();
                    state = (ushort)(4237058069u % (uint)(1605709319 >>> state));
                    if ((uint)state % (uint)state % 689214630u >> 31 > 1999631796u / (uint)(-962489438 / state)) { label = 15; continue; }
                    state = (ushort)((uint)(state >>> word | word) % (uint)word ^ 62736u);
                    label = 0;
                    continue;
                case 8:
                    state = (ushort)(56585u + state / (uint)~(word == -1 ? 1 : 0));
                    current = KB89A51C.HD0F6727(slot);
                    // Fetches the slot value and hands its J12218AC result on in one step.
                    KB89A51C.H80E5739(current.J12218AC());
                    state = (ushort)((state | 1922277173) + word);
                    label = 0;
                    continue;
                case 9:
                    // Reduces flag by a computed amount; byte arithmetic wraps, so the result
                    // stays 0 to 255.
                    flag = (byte)(flag - ((834048129u % (uint)(word / word) * 2552388280u ^ (uint)((word - (word >> state)) * -1933705474)) - 3851898005u));
                    word = (short)(state + (194424992 & word % state * -362780846));
                    if ((uint)(0 == state ? 1 : 0) >= (uint)(5 | word)) { label = 19; continue; }
                    state = (ushort)(-state - -98331);
                    label = 0;
                    continue;
                case 10:
                    state = (ushort)(-1389128000 + word - -1389185184);
                    label = 11;
                    continue;
                case 11:
                    // The flag is copied before state and word are changed by the XORs below. A
                    // nonzero copy returns control to case 6.
                    byte pendingFlag = flag;
                    state ^= 40560;
                    word ^= 37;
                    if (pendingFlag != 0) { label = 6; continue; }
                    if ((word + word ^ 1596663611) != 0) { label = 14; continue; }
                    state = (ushort)((state < (uint)(-1675579765 - (state | state)) ? 1 : 0) * (622886033 << (int)((uint)(state * 68296601) % state)));
                    state = (ushort)(0 & word ^ 39465);
                    label = 0;
                    continue;
                case 12:
                    state = (ushort)(word - -16589);
                    label = 19;
                    continue;
                case 14:
                    flag = AD004B06.I0B8C49A();
                    label = 15;
                    continue;
                case 15:
                    if (word + 1153670443 < (int)((uint)word / (uint)word) >> state >> ((int)((uint)word / (uint)word / (uint)(-1885672174 ^ state)) | -122749138)) { label = 23; continue; }
                    label = 16;
                    continue;
                case 16:
                    F29A8F0A.PEAA23A2 popped = KB89A51C.AE0693AA();
                    // Both operands are complemented: right from the first value taken from
                    // KB89A51C.AE0693AA, left from the second, so case 17's OR gives ~(a & b).
                    left = ~KB89A51C.AE0693AA().I70C8989();
                    right = ~popped.I70C8989();
                    label = 17;
                    continue;
                case 17:
                    // Wraps the 64-bit OR of the complements in G430389D and hands it on, then
                    // reads a new slot.
                    KB89A51C.H80E5739(new F29A8F0A.G430389D(left | right));
                    slot = AD004B06.G3B02E80();
                    if (135573771 >>> (891665837 % state ^ -1730478215) * ((word - state) / 538254767) == 0) { label = 31; continue; }
                    state = (ushort)(81416u + (uint)word % ~(state % 1u));
                    label = 0;
                    continue;
                case 18:
                    state = (ushort)(522936616 + (-1130010566 + word) - -607090539);
                    label = 19;
                    continue;
                case 19:
                    current = KB89A51C.HD0F6727(slot);
                    KB89A51C.H80E5739(current.J12218AC());
                    state = (ushort)((short)(word / word % -1942736577) == (1267102887 - state) % (sbyte)(-word) ? 1 : 0);
                    if ((uint)((state & (word ^ -855348080)) << 25) / (uint)~state != 0u) { label = 25; continue; }
                    state = (ushort)(40349 ^ (int)(state % (uint)(722941979 ^ state)) / word);
                    label = 0;
                    continue;
                case 20:
                    state = (ushort)(-142379790 + ((int)((uint)word % state + 142378387u) >> (int)(state / (uint)(word + (int)((uint)word / 2317926959u)))));
                    flag = (byte)(flag - (-729497068 + word - (state >> (1092313863 > state ? 1 : 0) ^ (short)~word) ^ -729530244));
                    // Copies the reduced flag before state is incremented; a nonzero copy goes to
                    // case 15 and then toward case 16.
                    byte remaining = flag;
                    // ushort increment wraps from 65535 to 0.
                    state++;
                    if (remaining != 0) { label = 15; continue; }
                    state = (ushort)(state + -748744455);
                    label = 21;
                    continue;
                case 21:
                    if ((word % word ^ word - state) >>> 6 >= (94362400 & (ushort)word * word)) { label = 14; continue; }
                    word = (short)((int)((uint)(word % word) / (uint)word >> 20) % ((state ^ 555241917) + 202245531 + (word | (int)((uint)word % 747675935u))));
                    slot = (short)((int)((uint)(word >> 19) / (byte)state) ^ 65535);
                    if ((370008358 << state << (-795779149 / state >>> word) ^ word) > -70131843 / (int)~((uint)(word / state) % state * 824969515u)) { label = 27; continue; }
                    state = (ushort)((uint)((uint)((-239257598 | word) % 624169630) < 3491390491u ? 1 : 0) / 4095737503u + 16158u);
                    label = 0;
                    continue;
                case 22:
                    state = (ushort)(1860824200 ^ (-861536235 ^ -(1571816345 >>> word)) * (state < 128839484u ? 1 : 0));
                    label = 23;
                    continue;
                case 23:
                    current = KB89A51C.HD0F6727(slot);
                    // Recomputes word twice from state after fetching by slot, then derives the
                    // next state from word.
                    word = (short)((uint)(state << word % ~word) / ~((uint)word / 1828562822u));
                    word = (short)(word * (int)((uint)(-574835528 / state) % 1409362356u) >>> 11);
                    state = (ushort)(word + -1322334695 ^ -1322349408);
                    label = 0;
                    continue;
                case 24:
                    state = (ushort)((state % ~(word >>> word << state) & word) - -4346);
                    // Keeps the slot value's J12218AC result for case 26.
                    fetched = current.J12218AC();
                    label = 25;
                    continue;
                case 25:
                    word = (short)((uint)word % 2937728121u);
                    state = (ushort)(~(0 > state ? 1 : 0) - -12075);
                    label = 0;
                    continue;
                case 26:
                    state = (ushort)(-state ^ -16340);
                    F29A8F0A.PEAA23A2 fetchedValue = fetched;
                    // Complements a value from KB89A51C.AE0693AA and the value kept in case 24,
                    // then hands on their OR, ~(a & b), as a G430389D.
                    left = ~KB89A51C.AE0693AA().I70C8989();
                    right = ~fetchedValue.I70C8989();
                    KB89A51C.H80E5739(new F29A8F0A.G430389D(left | right));
                    label = 27;
                    continue;
                case 27:
                    slot = AD004B06.G3B02E80();
                    word = (short)(((int)((uint)state % (uint)state) >> (state | 540152450)) - ~(word + state));
                    state = (ushort)((int)((uint)word / (uint)(short)state) - ((word >> 6 | state) << 0) + 48893);
                    label = 0;
                    continue;
                case 28:
                    state = (ushort)(-671088716 ^ (word % 255161878 << word % state) - (short)(ushort)(1594848182 & word));
                    current = KB89A51C.HD0F6727(slot);
                    // Taking state modulo itself leaves 0 for any nonzero state before the
                    // comparison below.
                    state %= state;
                    if ((uint)((int)((uint)(state > (uint)word ? 1 : 0) / 3215236282u + 135008290u) >> state) <= (uint)(sbyte)(state >> word)) { label = 16; continue; }
                    state = (ushort)((int)(3197618320u % (uint)~(state >> (int)(state / (uint)~state))) | state >> 1142683578 % ~state % word);
                    // Keeps the slot value's J12218AC result for case 29.
                    fetchedAgain = current.J12218AC();
                    word = (short)(-2013171944 - state);
                    state = (ushort)(62746544 + -(62741272 << (state & state >> word)));
                    label = 0;
                    continue;
                case 29:
                    state = (ushort)((uint)((state >>> (word >>> 13)) + (2134061601 >> (int)(1806521657u % (uint)word))) / (uint)(word * (word - 363049912)) - 4294915952u);
                    F29A8F0A.PEAA23A2 fetchedAgainValue = fetchedAgain;
                    // Complements a value from KB89A51C.AE0693AA and the one kept in case 28; case
                    // 17 or 31 then ORs them.
                    left = ~KB89A51C.AE0693AA().I70C8989();
                    right = ~fetchedAgainValue.I70C8989();
                    word = (short)(word - ~((state | -1617544821) - -1826991307));
                    if ((state >>> 21) * 110241792 + (-980444498 & word) <= (int)((uint)(word >>> word) % 3u ^ (uint)(state % 104024109u == 2249532445u ? 1 : 0))) { label = 17; continue; }
                    state = (ushort)(((uint)(word < 34198981 ? 1 : 0) % 3326070975u ^ 4229870756u) + 65126904u);
                    label = 0;
                    continue;
                case 30:
                    // Index 17 of the table leads here, and this case always continues to case 31.
                    state = (ushort)(403105720 - (state >> 2) + (751255 > state ? 1 : 0) - 403046786);
                    label = 31;
                    continue;
                case 31:
                    // Hands on the OR of whatever left and right hold at this point, then returns;
                    // this is the only exit from the 64-bit loop.
                    KB89A51C.H80E5739(new F29A8F0A.G430389D(left | right));
                    return;
            }
        }
    }
}
