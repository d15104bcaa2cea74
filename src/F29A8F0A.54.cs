/*
 * Two private members of the partial class F29A8F0A each run a loop over a switch. An integer step
 * picks the next case, and a dispatcher case maps a narrow state value to a case label by
 * remainder. The cases take PEAA23A2 values from KB89A51C.AE0693AA and KB89A51C.HD0F6727, read
 * operands from AD004B06, build G22973B1, D6292AA6, BF3E65B1, LFA9FE92 and G430389D objects, and
 * pass results to KB89A51C.H80E5739; H331ED3C also calls KB89A51C.L89DBB34. Several results
 * combine complemented operands, so ~a | ~b equals ~(a & b) and ~a & ~b equals ~(a | b). Every
 * call sits inside a case, so the order in which cases run fixes the order of those calls, and any
 * change to the arithmetic on state, temp, aux or opaque changes that path.
 */
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using Microsoft.Extensions.Logging.Abstractions;
using System.Text.Json;
using System.Threading.Channels;
using System.Text.Encodings.Web;
using System.Web;

public partial class F29A8F0A
{
    /// <summary>
    /// Loops until case 3 returns or case 47 passes its final result to H80E5739. From state 0,
    /// case 0 sets opaque to -31267, and the following cases use that value until case 24 or case
    /// 28 replaces it. Most later steps narrow their results to sbyte or byte, so only the low bits
    /// of each large constant affect which case comes next.
    /// </summary>
    private void A5BAFE14()
    {
        // All locals are declared outside the loop, so a value set in one case is still there when
        // a later pass through the switch reads it.
        PEAA23A2 first = default, second = default;
        byte temp = default;
        short index = default;
        int value = default;
        object leftObject = default;
        short opaque = default;
        object rightObject = default;
        byte byteValue = default, aux = default;
        int otherValue = default;
        // The byte count read in case 11: case 15 lowers it by one on each pass, and case 16 goes
        // back to case 12 while it is not zero.
        byte flag = default;
        PEAA23A2 wrapper = default, byteWrapper = default, intWrapper = default, loaded = default;
        // state is an sbyte, so every assignment to it goes through a cast that keeps only the low
        // eight bits of the wider result.
        sbyte state = 0;
        // Starting at -1 makes the first pass run the dispatcher, which maps state 0 to case 0.
        int step = -1;
        while (true)
        {
            switch (step)
            {
                case -1:
                    // The remainder is taken on the unsigned value of state, so negative values
                    // wrap: -35 becomes 4294967261, and 4294967261 % 24 = 5, which selects case 9.
                    // Cases missing from this table, such as 2, 3, 6 and 47, are reached only when
                    // another case assigns step directly.
                    step = ((uint)state % 24u) switch
                    {
                        0u => 0,
                        1u => 1,
                        2u => 4,
                        3u => 5,
                        4u => 7,
                        5u => 9,
                        6u => 11,
                        7u => 13,
                        8u => 14,
                        9u => 15,
                        10u => 16,
                        11u => 17,
                        12u => 19,
                        13u => 22,
                        14u => 23,
                        15u => 25,
                        16u => 27,
                        17u => 29,
                        18u => 37,
                        19u => 40,
                        20u => 41,
                        21u => 42,
                        22u => 45,
                        _ => 46,
                    };
                    // break leaves only the switch, so the loop runs again with the new step; only
                    // a return leaves the method.
                    break;
                case 0:
                    // Takes the first operand. With state 0, opaque becomes -31267, and its low
                    // five bits, 29, are the shift count wherever opaque is used as a shift
                    // amount.
                    first = KB89A51C.AE0693AA();
                    opaque = (short)(442925819 >>> state ^ 181013598 + (-1336 >>> state));
                    // With opaque at -31267 the left side is 536870911 and the right side is 0 or
                    // 1, so this jump is not taken, and state becomes -31267 + 31292 = 25, which
                    // maps to case 1.
                    if ((uint)(opaque >> 15 ^ -536870912) <= (uint)((opaque * -809632489 < 1403128603 ? 1 : 0) % -887193696))
                    {
                        step = 21;
                        break;
                    }
                    state = (sbyte)(((ushort)(opaque == 28943920 ? 1 : 0) | opaque) - -31292);
                    step = -1;
                    break;
                case 1:
                    // With state 25 the dividend is 0 and the divisor comes out as 1, so state
                    // returns to 0 and case 2 runs.
                    state = (sbyte)((uint)(state / 652259028 << 17) % (uint)((uint)(182 & (state ^ 623247)) < (uint)(-(state << opaque)) ? 1 : 0));
                    step = 2;
                    break;
                case 2:
                    // Takes the second operand. temp becomes 0 because state is 0, and the
                    // quotient on the right is 0, so the test fails and case 3 follows.
                    second = KB89A51C.AE0693AA();
                    temp = (byte)(state * -2042156455);
                    if (-1372519783 - opaque == (int)(713842u / (uint)(state * opaque ^ 723192488)))
                    {
                        step = 21;
                        break;
                    }
                    step = 3;
                    break;
                case 3:
                    // Returns only when state shares a bit with the mask. Coming from case 2,
                    // state is 0, so the method goes on: ~0 >> 26 is -1, the quotient is not zero,
                    // and state becomes 50, which maps to case 4.
                    if ((state & 1059587436) != 0)
                    {
                        return;
                    }
                    if (2070024534 / (~temp >> 26) == 0)
                    {
                        step = 43;
                        break;
                    }
                    state = (sbyte)((-198469322 & temp + (state & state)) - -50);
                    step = -1;
                    break;
                case 4:
                    state = (sbyte)(4 ^ temp - -4);
                    // Pairs the O49ED917 result of first with second in a G22973B1. Case 6 hands
                    // this object a new operand through HCA004A9, case 19 may replace it with a
                    // D6292AA6, and case 22 copies whatever it then holds into first.
                    wrapper = new G22973B1(first.O49ED917(), second);
                    if (((uint)(state << 7) > (uint)(temp | 672903562) ? 1 : 0) >>> (state >>> opaque) != 0)
                    {
                        step = 36;
                        break;
                    }
                    // With opaque -31267 the divisor is 31266, the quotient 42964 shifted right by
                    // 29 is 0, and temp stays 0. The next test fails, and state becomes 51, which
                    // selects case 5.
                    temp = (byte)((int)(1343320089u / (uint)~opaque) % 504983316 >>> opaque);
                    if ((uint)((temp >> 17) * opaque) < (uint)state)
                    {
                        step = 30;
                        break;
                    }
                    temp = (byte)((int)((uint)(~temp / -988220370) / (3963816032u % (uint)(-300464990 >> temp))) - (16 >> opaque));
                    state = (sbyte)(temp / opaque * (((opaque | state) & -570077518) >> temp) - -51);
                    step = -1;
                    break;
                case 5:
                    // With opaque -31267, opaque * -6 is 187602, so the XOR cancels and state is
                    // 0.
                    state = (sbyte)(187602 ^ opaque * -6);
                    step = 6;
                    break;
                case 6:
                    // Passes a new operand to wrapper through HCA004A9. With state 0, temp then
                    // becomes 4, and state becomes 7 ^ -62 + 63 = 4, which leads to case 7.
                    PEAA23A2 target = wrapper;
                    second = KB89A51C.AE0693AA();
                    target.HCA004A9(second);
                    temp = (byte)(-1708314602 - (state << state * opaque) >>> 29);
                    state = (sbyte)(((sbyte)((opaque & 252407205) >> 25) ^ -(62 - state)) - -63);
                    step = -1;
                    break;
                case 7:
                    // Only the low byte survives the cast. The low byte of 1565725631 ^ 917633034
                    // is 181, and the low byte of 1810033589 is also 181, so state becomes 0 and
                    // case 8 follows.
                    state = (sbyte)((1565756898 + opaque ^ 917633034) - 1810033589);
                    step = 8;
                    break;
                case 8:
                    KB89A51C.AE0693AA();
                    // The left side is about 3734816296 as unsigned and lies below (uint)-31267 =
                    // 4294936029, so with opaque unchanged control goes to case 10.
                    if ((uint)(((uint)opaque > (uint)(opaque * 532452897) ? 1 : 0) + -560151000) <= (uint)opaque)
                    {
                        step = 10;
                        break;
                    }
                    opaque = (short)(temp | opaque + (-8208481 + (1957350796 | temp)));
                    state = (sbyte)(29 + (sbyte)(336142u / (uint)~state));
                    step = -1;
                    break;
                case 9:
                    state = (sbyte)(short)(-(opaque / 2101043116 >>> 17));
                    step = 12;
                    break;
                case 10:
                    // temp is a byte, so its remainder shifted right by 24 is 0. With state 0,
                    // state becomes 30, and 30 % 24 = 6 selects case 11.
                    if (temp % 3148476295u >> 24 > (uint)((short)(1 + (-1080023651 & temp)) | (opaque ^ 2592534) * (opaque / 1505685551)))
                    {
                        step = 39;
                        break;
                    }
                    state = (sbyte)(30 + (ushort)state);
                    step = -1;
                    break;
                case 11:
                    // The constants cancel against opaque -31267, so state is 0. P125C2B0 supplies
                    // the byte count that drives the loop through cases 12 to 16.
                    state = (sbyte)(1261535420 + opaque + -1261504153);
                    flag = AD004B06.P125C2B0();
                    step = 12;
                    break;
                case 12:
                    if (((538223002 > state ? 1 : 0) | temp) < -((int)((uint)state / (uint)opaque) >> (opaque + temp) * state))
                    {
                        step = 32;
                        break;
                    }
                    // The low byte of opaque, 221, divided by uint.MaxValue is 0, so the divisor
                    // is -1 and aux becomes 0. state becomes 7, which selects case 13.
                    aux = (byte)(1656711186 % (int)~((byte)opaque / (uint)~state));
                    state = (sbyte)((1655845677 & temp / 712523055) - -7);
                    step = -1;
                    break;
                case 13:
                    // With state 7 and temp 4, (7 % 4 ^ 4) - 7 is 0. F31E7C28 then supplies the
                    // index for case 14, and temp is shifted right by 29 to 0.
                    state = (sbyte)((state % temp ^ temp) - 7);
                    index = AD004B06.F31E7C28();
                    temp >>= opaque << state;
                    // Subtracting 4294967288u wraps around to adding 8, so state becomes 8 and
                    // case 14 follows.
                    state = (sbyte)(((uint)state / (uint)~aux << 3 % (opaque - -1266231137)) - 4294967288u);
                    step = -1;
                    break;
                case 14:
                    state = (sbyte)(1895890365 ^ 1895890365 & (-(aux < 1386401415u ? 1 : 0) ^ aux << (2117829794 & state)));
                    // Loads into first the value at index. The next assignment narrows opaque | 0
                    // to its low byte, -35, and adding 68 gives 33, which maps to case 15.
                    first = KB89A51C.HD0F6727(index);
                    state = (sbyte)((1914377476 < (int)(temp - 3658541742u / (uint)opaque) ? 1 : 0) + (opaque | -568896996 * state));
                    if ((uint)(-(state >> opaque)) > (uint)(aux + -1769877585))
                    {
                        step = 6;
                        break;
                    }
                    state += 68;
                    step = -1;
                    break;
                case 15:
                    state = (sbyte)(aux - 35);
                    // Passes the J12218AC result of the value loaded in case 14 to H80E5739, once
                    // on each pass of the count loop.
                    KB89A51C.H80E5739(first.J12218AC());
                    // The amount subtracted is always 1: bit 21 is already set in 1319119655, so
                    // the OR changes nothing, and 1319119655 - 1319119654 = 1. A count of 0 from
                    // P125C2B0 therefore wraps to 255, and the loop runs 256 times.
                    flag = (byte)(flag - ((1319119655u | (uint)(-1096536440 < temp ? 1 : 0) << 21) - 1319119654u));
                    if ((951543059 ^ (757686066 % state == 354647214 ? 1 : 0)) + -(temp / opaque >>> ~state) == 0)
                    {
                        step = 26;
                        break;
                    }
                    // The shift count reduces to 26, which clears the low byte of the product.
                    // state keeps the low byte of 268435490, which is 34, and case 16 follows.
                    state = (sbyte)(268435490 ^ (272154260 + (temp >> 4)) * state << 1520238647 + aux + 947976739);
                    step = -1;
                    break;
                case 16:
                    // state becomes -35, and the XOR with -35 brings it back to 0, while temp
                    // flips from 0 to 4. These are exactly the values case 12 needs to repeat the
                    // same path.
                    state = (sbyte)((aux & -1492611449 ^ -aux >> (1293634850 << aux)) - 35);
                    byte flagCopy = flag;
                    state ^= -35;
                    temp ^= 4;
                    // While the lowered count is not zero, control goes back to case 12 to read
                    // another index. At zero, temp becomes 147 and state 35, which maps to case
                    // 17.
                    if (flagCopy != 0)
                    {
                        step = 12;
                        break;
                    }
                    temp = (byte)((36031 & opaque) >>> (-1911954432 << state % ~aux) / -593122021);
                    if (-64385097 + state == 0)
                    {
                        step = 12;
                        break;
                    }
                    state = (sbyte)((aux ^ 411664526) + -411664491);
                    step = -1;
                    break;
                case 17:
                    state = (sbyte)(175u % (uint)~((state == 288061080 ? 1 : 0) * 1208773639) ^ 175u);
                    // Reads an int from NF36CCA6 into value. With the current values both
                    // narrowing assignments to state give 0, so case 18 runs.
                    value = AD004B06.NF36CCA6();
                    state = (sbyte)((int)(16u / (uint.MaxValue % (uint)(-opaque))) % temp);
                    step = 18;
                    break;
                case 18:
                    // With temp 147, aux 0 and opaque -31267 neither jump is taken. The last
                    // assignment wraps around 2^32 to 36, which maps to case 19.
                    if ((-944662491 | (temp * -aux < -state % (aux - -1397845599) ? 1 : 0)) > -((380623757 + state % temp) * opaque))
                    {
                        step = 3;
                        break;
                    }
                    if ((uint)temp / (uint)temp - 4288147361u <= (uint)(sbyte)((opaque ^ -1055765969) >>> state + aux) / 397269179u)
                    {
                        step = 44;
                        break;
                    }
                    state = (sbyte)(1574807791u + ~((uint)(-1431959785 >> temp) % 2720156810u));
                    step = -1;
                    break;
                case 19:
                    // 147 & 2979370175 keeps 147, and 147 * 147 = 21609 cancels the constant, so
                    // state is 0. value from case 17 passes through I6BBFA37, and the result,
                    // wrapped in a D6292AA6, replaces wrapper.
                    state = (sbyte)((temp % (uint)opaque & 2979370175u) * temp - 21609u);
                    wrapper = new D6292AA6(I6BBFA37(value));
                    step = 21;
                    break;
                case 21:
                    // Reached from case 19 and from jumps in cases 0 and 2. When the first test
                    // holds, control goes straight to case 47. Coming from case 19 neither test
                    // holds, and state becomes 61, which selects case 22.
                    if (-(temp >>> state) > (aux | opaque) * -2301 + (-695682394 | ~aux))
                    {
                        step = 47;
                        break;
                    }
                    state = (sbyte)(aux ^ -1855262705);
                    if (304820745 * (-2147332554 % (temp << -1515769841 - opaque)) == 0)
                    {
                        step = 6;
                        break;
                    }
                    state = (sbyte)(1315349102 + -((113637724 ^ -1799668812 - temp) * (-710543304 / opaque)));
                    step = -1;
                    break;
                case 22:
                    state = (sbyte)(1283376449 + (-1283407701 - opaque));
                    // first now refers to wrapper, so in case 25 O49ED917 of this object becomes
                    // the right side of the comparison.
                    first = wrapper;
                    state = (sbyte)opaque;
                    // opaque >>> opaque is 7, so (147 ^ 7) is 148, and the sum -31267 + 148 +
                    // 31181 = 62 selects case 23.
                    state = (sbyte)(opaque + (temp ^ opaque >>> opaque) % (temp ^ -1330082284) - -31181);
                    step = -1;
                    break;
                case 23:
                    // With aux 0 the divisor is -1 and the remainder is 46692460. Case 24 follows
                    // whatever state this gives.
                    state = (sbyte)(-46692431 ^ 699407754 % (93245042 / ~aux));
                    step = 24;
                    break;
                case 24:
                    // Keeps the O49ED917 result of a new operand as the left side of the
                    // comparison in case 26. opaque is replaced: with temp 147, 1471482116 >>> 19
                    // >> 1 = 1403. state becomes 39, which maps to case 25.
                    leftObject = KB89A51C.AE0693AA().O49ED917();
                    opaque = (short)((1471482116 >>> temp >> (opaque == opaque ? 1 : 0)) - (sbyte)aux);
                    state = (sbyte)(opaque + -1305931119 ^ -1305929685);
                    step = -1;
                    break;
                case 25:
                    state = (sbyte)((uint)(temp | -1380498174 | 1127066142 / ~aux) / (uint)(-(temp & ~aux)) - 35u);
                    // The right side of the comparison comes from the object first refers to,
                    // which is wrapper as copied in case 22.
                    rightObject = first.O49ED917();
                    value = (aux / state + temp & opaque) / (int)((uint)(-2053179718 % temp) % (uint)state);
                    step = 26;
                    break;
                case 26:
                    // Both sides are typed object, so this compares references, not contents. When
                    // they differ case 28 runs. When they are the same, value becomes -32352254
                    // and state 16, which leads through case 27 to case 31 with state 92 and
                    // opaque 1403.
                    if (leftObject != rightObject)
                    {
                        step = 28;
                        break;
                    }
                    state = (sbyte)(-1145856346 % -(state ^ opaque));
                    value = (aux << (aux | 252051470)) + -32352254;
                    if (~opaque == -aux)
                    {
                        step = 36;
                        break;
                    }
                    state = (sbyte)(4294967279u ^ ~((uint)(aux == 934757806 ? 1 : 0) / (uint)state));
                    step = -1;
                    break;
                case 27:
                    state = (sbyte)(opaque - 1311);
                    step = 31;
                    break;
                case 28:
                    // With aux 0, opaque becomes 0, the shift test fails, and ~(-35) / 4294939202u
                    // + 41 gives state 41, which selects case 29.
                    opaque = (short)(174 * aux);
                    if (opaque >> 1 >> ~opaque != 0)
                    {
                        step = 8;
                        break;
                    }
                    state = (sbyte)((uint)~state / 4294939202u + 41u);
                    step = -1;
                    break;
                case 29:
                    // 884105742 % 147 is 114, so state becomes -35. Then opaque 0 ^ 1403 = 1403
                    // and -35 ^ -127 = 92, the same pair the equal branch brings to case 31. A
                    // null leftObject first goes through case 30, which recomputes value and
                    // lowers temp by 37.
                    state = (sbyte)(884105742 % temp - 149);
                    object boxed = leftObject;
                    opaque ^= 1403;
                    state ^= -127;
                    if (boxed != null)
                    {
                        step = 31;
                        break;
                    }
                    step = 30;
                    break;
                case 30:
                    temp = (byte)((uint)state % temp << 1);
                    value = (aux - -1875470292 >> state | ~((aux < 1478654778u ? 1 : 0) ^ temp)) ^ -1370523438;
                    temp -= 37;
                    step = 31;
                    break;
                case 31:
                    // With state 92 the test fails and case 32 runs; a jump to case 0 would start
                    // over by taking a new first operand.
                    if (-1156831870 - aux >= state)
                    {
                        step = 0;
                        break;
                    }
                    step = 32;
                    break;
                case 32:
                    // opaque 1403 gives a shift of 1403 % 32 = 27. With aux 0, (uint)(-850697352)
                    // >> 27 is 25, so aux becomes 25.
                    aux = (byte)(-850698755 + (opaque - aux % -1660782529) >>> (int)((uint)opaque % 2132123140u));
                    if (3775968776u % (uint)(-315576186 >> (temp ^ (aux ^ state))) > 3718211478u / (uint)(-853710842 ^ temp))
                    {
                        // Keeps value in a BF3E65B1 that case 38 reads through C52F8EA1. opaque is
                        // then reset to a 0 or 1 comparison result; with state 92 and aux 25 it is
                        // 1.
                        intWrapper = new BF3E65B1(value);
                        opaque = (short)(state - aux > -(101224496 * (opaque >>> state)) ? 1 : 0);
                        if ((uint)(-1 == (-744759032 ^ (state | -1811703252)) >> aux ? 1 : 0) < (uint)(-opaque) % (uint)(-868452220 < -(-174593509 > state ? 1 : 0) ? 1 : 0))
                        {
                            step = 24;
                            break;
                        }
                    }
                    step = 33;
                    break;
                case 33:
                    // The do-while body runs at least once. With opaque 1 and state 92 it leaves
                    // temp at 0 and byteValue at 1, and with aux 25 the loop test then fails.
                    if ((byte)(temp / -1406617557 % -1165982463 * temp) != 0)
                    {
                        step = 18;
                        break;
                    }
                    do
                    {
                        temp = (byte)((uint)opaque / (uint)~((uint)(state % -452025028) % 3535661113u > (uint)state ? 1 : 0));
                        byteValue = (byte)(-1394152412 + ((1394152321 ^ state) << (int)(1704432944u / (uint)~temp)));
                    }
                    while ((-493088886 << (1308759463 >>> aux)) - (-(opaque >> 10) << opaque) <= ~aux);
                    step = 34;
                    break;
                case 34:
                    temp = (byte)((int)((uint)(-90720625 + (state >>> 30)) / (uint)~((state | state) / (313514630 / ~temp))) >> (int)((uint)(-temp) % (uint)opaque));
                    step = 35;
                    break;
                case 35:
                    // Wraps byteValue in an LFA9FE92 that case 38 reads back through IBBB3532.
                    byteWrapper = new LFA9FE92(byteValue);
                    step = 36;
                    break;
                case 36:
                    // aux is rebuilt from temp, and the tests below choose between case 33, case 2
                    // and the dispatcher.
                    aux = (byte)(852548698 - temp);
                    if ((int)((uint)(~aux < -1844626515 ? 1 : 0) % (uint)(aux / ~temp)) <= (260090149 << temp % opaque) / ~(temp * 1611394210))
                    {
                        step = 33;
                        break;
                    }
                    temp = (byte)(~aux >> 1585497352 * temp);
                    if ((aux * state ^ 195408135 ^ 1764194863) == 0)
                    {
                        step = 2;
                        break;
                    }
                    state = (sbyte)(1462537147 + state ^ 1462537277);
                    step = -1;
                    break;
                case 37:
                    state = (sbyte)((17 >>> temp >>> 12) - -92);
                    step = 38;
                    break;
                case 38:
                    // Case 38 reads intWrapper and byteWrapper, which only cases 32 and 35 assign.
                    // The C52F8EA1 result is shifted right without sign by an amount derived from
                    // the IBBB3532 result, and the outcome goes to H80E5739 as a new BF3E65B1.
                    PEAA23A2 operand = byteWrapper;
                    uint raw = intWrapper.C52F8EA1();
                    value = operand.IBBB3532();
                    KB89A51C.H80E5739(new BF3E65B1((int)raw >>> (value & (1910821571 | -1918595940 / opaque) - -35332416)));
                    step = 39;
                    break;
                case 39:
                    // No unsigned value is below 0u, so state is always 0 right after this line.
                    state = (sbyte)(0u > (uint)((temp & 1663591841) + temp) ? 1 : 0);
                    if ((aux - aux >>> opaque ^ -1801021815) << 27 == (int)((uint)(temp + 1393977096) % (uint)((state ^ -348969545) % (int)(93125048u % (uint)~state))))
                    {
                        step = 34;
                        break;
                    }
                    opaque = (short)(temp << (-1490998899 ^ state) + 1376162111);
                    byteValue = (byte)(2 + ~(aux >> (-1080639948 * aux | opaque >> 6)));
                    if ((uint)((state << (-30553287 >> state)) - (int)((uint)state % (uint)opaque)) > (uint)((uint)opaque < (uint)(1631445427 / -(int)(118522136u % aux)) ? 1 : 0))
                    {
                        step = 38;
                        break;
                    }
                    state = (sbyte)((aux % 1906741528u & 4294966179u) / (uint)(temp - -1199140055) ^ 19u);
                    step = -1;
                    break;
                case 40:
                    state = (sbyte)((aux * temp % -1644022389 & -58917135 + (aux < (uint)state ? 1 : 0) | (-965206718 >> aux < (-1281780042 << temp) - 2092370209 ? 1 : 0)) - 14848);
                    // Passes byteValue to H80E5739 as an LFA9FE92. The tests that follow send
                    // control to case 18 or back to the dispatcher.
                    KB89A51C.H80E5739(new LFA9FE92(byteValue));
                    if (state / -(opaque & -424386133) - -816 <= (int)((uint)(opaque >> opaque) / (uint)~state))
                    {
                        step = 18;
                        break;
                    }
                    state = (sbyte)(20 ^ (int)((uint)(aux / (aux * aux)) / (uint)(temp ^ aux ^ opaque >>> 23)) >> (-(state + temp) << 18));
                    step = -1;
                    break;
                case 41:
                    state = (sbyte)(-((aux + 1334769333 & 915274012) % (temp * (286328464 * state))) + 3413004);
                    // The index read here is the one case 42 passes to HD0F6727, unless case 41
                    // jumps to case 24 first.
                    index = AD004B06.F31E7C28();
                    aux = (byte)(~aux ^ (int)(4128320152u / (uint)opaque) >> temp >> 17);
                    if ((-604681429 >> state) / ~state / 268519443 == 0)
                    {
                        step = 24;
                        break;
                    }
                    state = (sbyte)(temp / (uint)~(2936603419u > (uint)(-(aux + opaque)) ? 1 : 0) - 4294967227u);
                    step = -1;
                    break;
                case 42:
                    state = (sbyte)(640 ^ ~~(opaque >>> state));
                    // second becomes the value at index. Case 43 then sets temp from opaque, and
                    // case 44 takes the J12218AC result of second into loaded.
                    second = KB89A51C.HD0F6727(index);
                    step = 43;
                    break;
                case 43:
                    temp = (byte)(opaque * 130);
                    step = 44;
                    break;
                case 44:
                    // loaded keeps second.J12218AC() for case 45. The do-while body runs exactly
                    // once, because (uint)opaque < (uint)opaque is false. reload is set only when
                    // state - opaque is a multiple of 1442304.
                    loaded = second.J12218AC();
                    bool reload = false;
                    do
                    {
                        if ((uint)(state - opaque) % 1442304u == 0u)
                        {
                            reload = true;
                            break;
                        }
                        temp = (byte)(((uint)state % (uint)~temp % (uint)~state + 2752437638u) % ~(temp % (uint)(1955814047 - temp)));
                    }
                    while ((uint)opaque < (uint)opaque);
                    // reload or the comparison sends control to case 8; otherwise state is
                    // recomputed and the dispatcher picks the next case.
                    if (reload || ~temp <= -1961138134 >> (1779767683 % ~state >> 9))
                    {
                        step = 8;
                        break;
                    }
                    state = (sbyte)((uint)state % (uint)~((uint)(aux >> 2) > (uint)opaque ? 1 : 0) + 70u);
                    step = -1;
                    break;
                case 45:
                    state = (sbyte)(-1926911719 + aux - -1926911554);
                    // value and otherValue hold the complements of the IBBB3532 results of a new
                    // operand and of loaded. If no later case overwrites them, case 47 ORs them,
                    // which gives ~(a & b) of the two original ints.
                    PEAA23A2 loadedCopy = loaded;
                    value = ~KB89A51C.AE0693AA().IBBB3532();
                    otherValue = ~loadedCopy.IBBB3532();
                    // When the test holds, control goes to case 35, which wraps byteValue again;
                    // otherwise the dispatcher picks the next case.
                    if ((aux >>> 6) % 1792215631 >= (opaque / ~opaque ^ 337005469))
                    {
                        step = 35;
                        break;
                    }
                    state = (sbyte)(-111 + (state * -1996449107 | temp % (aux >> opaque) >> ((temp ^ -868338629) > temp ? 1 : 0)));
                    step = -1;
                    break;
                case 46:
                    // Reached for any state whose remainder by 24 is 23, and it always continues
                    // to case 47.
                    state = (sbyte)(-135 + (temp ^ 1));
                    step = 47;
                    break;
                case 47:
                    // Final step: passes value | otherValue to H80E5739 as a BF3E65B1 and leaves
                    // the method.
                    KB89A51C.H80E5739(new BF3E65B1(value | otherValue));
                    return;
            }
        }
    }

    /// <summary>
    /// Uses the same loop and dispatch pattern with a short state and a table over 20 remainders.
    /// It starts at case -2 rather than -1, so that state and index get their first values before
    /// any dispatch. It leaves through case 23 or case 41, and cases 15 and 24 can send control
    /// back to case -2, which recomputes both.
    /// </summary>
    private void H331ED3C()
    {
        // current holds the PEAA23A2 last fetched by HD0F6727, or, after case 24, the G430389D
        // built in case 22. Case 25 passes it to L89DBB34 together with index.
        PEAA23A2 current = default;
        // leftBits and rightBits hold complemented long operands from I70C8989, and leftValue and
        // rightValue hold int operands from IBBB3532 or O0096E95.
        long leftBits = default, rightBits = default;
        byte byteOperand = default;
        int leftValue = default, rightValue = default;
        PEAA23A2 firstLoaded = default, secondLoaded = default, intResult = default, andResult = default, thirdLoaded = default, orResult = default;
        short index = 0, state = 0;
        int step = -2;
        while (true)
        {
            switch (step)
            {
                case -2:
                    // From -30474 the shift count taken from state is 22, and the next assignment
                    // keeps state at -30474. (uint)(-1221365742) >> 22 is 732, and 1 >> 732 shifts
                    // by 28 to 0, so state ends at 26620, and 26620 % 20 = 0 selects case 0.
                    state = -30474;
                    index = (short)(65258 ^ ((int)((uint)(state << state) / (uint)(-122 * state)) ^ 815425333 / (state - -645537001) >>> 30));
                    state = (short)((uint)state % ~((ushort)state % (uint)state >> state));
                    state = (short)((1 >> (-1221365742 >>> state)) - -26620);
                    step = -1;
                    break;
                case -1:
                    // The remainder is taken on the unsigned value, so a negative short wraps
                    // before the table is applied. Cases absent from the table, such as 2, 3, 12
                    // and 36, are reached only by a direct jump from another case.
                    step = ((uint)state % 20u) switch
                    {
                        0u => 0,
                        1u => 4,
                        2u => 5,
                        3u => 7,
                        4u => 10,
                        5u => 15,
                        6u => 18,
                        7u => 20,
                        8u => 22,
                        9u => 23,
                        10u => 24,
                        11u => 25,
                        12u => 27,
                        13u => 29,
                        14u => 30,
                        15u => 35,
                        16u => 38,
                        17u => 39,
                        18u => 40,
                        _ => 41,
                    };
                    break;
                case 0:
                    state = (short)(-570409373 + (~state & (int)((uint)state / 2789673447u) ^ (state ^ 421711147 - state * -1886596591)));
                    // Fetches the value at index; case 2 then takes its J12218AC result into
                    // firstLoaded.
                    current = KB89A51C.HD0F6727(index);
                    state = (short)(1142142485 ^ state);
                    step = 2;
                    break;
                case 2:
                    firstLoaded = current.J12218AC();
                    step = 3;
                    break;
                case 3:
                    // state ^= state clears state to 0, so the test fails. The masked shift
                    // narrows 574495759 to 7183, and 29481 ^ 0 leaves 29481, which selects case 4
                    // because 29481 % 20 = 1.
                    state ^= state;
                    if ((state | -761621330) / ~(622770204 & state) >> state >> 0 == 0)
                    {
                        step = 13;
                        break;
                    }
                    state = (short)((state == state ? 1 : 0) & (state | state));
                    state = (short)(574495759 >>> (1067818008 & state) % ~state);
                    state = (short)(29481u ^ (uint)~-state / 3214246193u);
                    step = -1;
                    break;
                case 4:
                    // Here state >>> state is 57, so state becomes 7183. Then leftBits and
                    // rightBits take the complements of I70C8989 from a new operand and from
                    // firstLoaded.
                    state = (short)(-1457849795 * (-1372404324 > state >>> state ? 1 : 0) % 2132986795 + 7183);
                    PEAA23A2 firstCopy = firstLoaded;
                    leftBits = ~KB89A51C.AE0693AA().I70C8989();
                    rightBits = ~firstCopy.I70C8989();
                    // 484914176 * 7183 wraps to -79950848, so the jump is skipped, and state
                    // becomes 20362, which selects case 5.
                    if (484914176 * state >= (42817723 & state))
                    {
                        step = 6;
                        break;
                    }
                    state = (short)(1789680919 + state - 1789667740);
                    step = -1;
                    break;
                case 5:
                    state = (short)((uint)(state & 1854024871) / (uint)((874976308 | -526512450 / state) >>> 18) - 4294960113u);
                    do
                    {
                        // Passes ~a | ~b, which equals ~(a & b) of the two original longs, to
                        // H80E5739 as a G430389D; the do-while body runs at least once.
                        KB89A51C.H80E5739(new G430389D(leftBits | rightBits));
                    }
                    while ((981433720 | state) < -1652216908 * state);
                    step = 6;
                    break;
                case 6:
                    if (state > (int)(543741415u % ((uint)(477930610 ^ (state ^ state)) / (uint)state)))
                    {
                        step = 14;
                        break;
                    }
                    state = (short)(-state);
                    index = (short)(-1816154092 >>> (int)((uint)(state ^ state) % (uint)state) ^ -1816178709);
                    state = (short)(974084884 - state % ~(1864334491 < (1629357852 & state) ? 1 : 0));
                    if ((state | -1749649613) == -819120116 - state)
                    {
                        step = 37;
                        break;
                    }
                    state = (short)((1352823845 | state) * -71 + 1561424438);
                    step = -1;
                    break;
                case 7:
                    state = (short)(29077 ^ state & 811921373);
                    step = 8;
                    break;
                case 8:
                    // Fetches the value at index again; case 9 can return to case 2 to reload
                    // firstLoaded from it.
                    current = KB89A51C.HD0F6727(index);
                    state = (short)(957315127 / (-state >> state));
                    step = 9;
                    break;
                case 9:
                    if (1185515289 * state == 0)
                    {
                        step = 2;
                        break;
                    }
                    state = (short)(-157224537 ^ (state ^ state / 1970246473) ^ 157234290);
                    step = -1;
                    break;
                case 10:
                    state = (short)((state & 0) - 30775);
                    step = 11;
                    break;
                case 11:
                    // secondLoaded and a new operand supply the complemented pair that case 12
                    // ANDs, which gives ~(a | b).
                    secondLoaded = current.J12218AC();
                    state = (short)((state > 1621299881 ? 1 : 0) >>> state ^ -125618295);
                    if (state >>> state + state < (int)((uint)(92782641 * state < -592564682 ? 1 : 0) % (uint)state))
                    {
                        step = 34;
                        break;
                    }
                    PEAA23A2 secondCopy = secondLoaded;
                    leftBits = ~KB89A51C.AE0693AA().I70C8989();
                    rightBits = ~secondCopy.I70C8989();
                    if (((((uint)(state >> state) > (uint)state ? 1 : 0) | 942996100) & state) == 0)
                    {
                        step = 14;
                        break;
                    }
                    state = (short)(1081949053 % ~((int)((uint)state % (uint)state) % ~((645932199 & state) / state)));
                    if (state - -268444200 == 0)
                    {
                        step = 3;
                        break;
                    }
                    step = 12;
                    break;
                case 12:
                    // Keeps ~(a | b) in andResult without passing it on; case 15 combines it with
                    // the byte operand.
                    andResult = new G430389D(leftBits & rightBits);
                    step = 13;
                    break;
                case 13:
                    // I0B8C49A supplies the byte that case 15 wraps in an LFA9FE92.
                    byteOperand = AD004B06.I0B8C49A();
                    step = 14;
                    break;
                case 14:
                    state = (short)((state << 16) - -1282259570 ^ 622710405 ^ 186619 - state + -1282740189);
                    if (state == 0)
                    {
                        step = 16;
                        break;
                    }
                    state = (short)((uint)state % (uint)state);
                    if ((-542806595 / ~state ^ state | state + (state << 0)) - -(int)(664029322u / (uint)(state + -609571833)) == 1074321842 * ((state > (int)(4272564878u / (uint)~state) ? 1 : 0) & -1677402969))
                    {
                        step = 12;
                        break;
                    }
                    state = (short)(((byte)state >>> 1953277087 - ~state) % ~(state >> 1588910238 % ~state) ^ 17965);
                    step = -1;
                    break;
                case 15:
                    state = (short)(1916725307 == 9 >>> state ? 1 : 0);
                    // intResult wraps the byte operand. Inside the loop, complements of andResult
                    // and intResult are ORed, and ~(andResult & intResult) goes to H80E5739 as a
                    // G430389D. If the first test inside the loop holds, restart sends control to
                    // case -2.
                    intResult = new LFA9FE92(byteOperand);
                    state = (short)(1454014756 * state);
                    if ((1537768877 | state) == 0)
                    {
                        step = 9;
                        break;
                    }
                    bool restart = false;
                    do
                    {
                        if ((655690415 >> state) / ~(state / ~state < state ? 1 : 0) + (state + state >> (state >> 17 >> 19)) > ((int)((uint)(state >> state >>> state) % (uint)~state) ^ state))
                        {
                            restart = true;
                            break;
                        }
                        PEAA23A2 resultCopy = intResult;
                        leftBits = ~andResult.I70C8989();
                        rightBits = ~resultCopy.I70C8989();
                        KB89A51C.H80E5739(new G430389D(leftBits | rightBits));
                        state = (short)((uint)((int)((uint)(state + state) % (uint)~state) + (1480180638 + ((uint)state < (uint)state ? 1 : 0))) % (uint)~(state % 142692136));
                    }
                    while (state > (state ^ -603501898 >> (state & 1438422713)));
                    if (restart)
                    {
                        step = -2;
                        break;
                    }
                    step = 16;
                    break;
                case 16:
                    // index is derived from state here, and current is fetched at that index.
                    state = (short)(-1078012137 + state);
                    index = (short)((state | state) - -91466);
                    current = KB89A51C.HD0F6727(index);
                    step = 17;
                    break;
                case 17:
                    if (-(621806495 / state) == 0)
                    {
                        step = 34;
                        break;
                    }
                    state = (short)(state - (int)(715706296u & (uint)state / 3774909092u) | (int)((uint)state % 847419948u) * (1477063354 >> state));
                    state = (short)(((-1978016511 ^ state + 1672035107) < (state & state) ? 1 : 0) / -796891617 + 21686);
                    step = -1;
                    break;
                case 18:
                    state = (short)(3889473122u ^ (405485703u | (uint)(state % -1447687381) % 29u % (uint)state));
                    // thirdLoaded is read in case 20, and case 22 ORs the complemented pair from
                    // case 20 into orResult.
                    thirdLoaded = current.J12218AC();
                    step = 19;
                    break;
                case 19:
                    state = (short)(1213039559 - state);
                    state = (short)(-207344598 / state);
                    state = (short)((uint)(state / state >> (state << state)) / (uint)(-1526573291 >> (state ^ -1701670239)) - 4294959309u);
                    step = -1;
                    break;
                case 20:
                    state = (short)(29799u ^ 0u / (uint)~(647616666 | state));
                    PEAA23A2 thirdCopy = thirdLoaded;
                    leftBits = ~KB89A51C.AE0693AA().I70C8989();
                    rightBits = ~thirdCopy.I70C8989();
                    step = 21;
                    break;
                case 21:
                    state = (short)(13845069u % (uint)(-359410375 << (int)((byte)state % (uint)state)));
                    state = (sbyte)((int)((uint)state / 638546867u % (uint)(state + 696858662)) - state);
                    state = (short)(state - -42563883 ^ 42559190);
                    step = -1;
                    break;
                case 22:
                    state = (short)(((1371060156 >>> (state ^ 78704148)) * state | state) - 40565);
                    // orResult holds ~a | ~b. Case 24 copies it into current, and case 25 then
                    // hands it to L89DBB34 with index.
                    orResult = new G430389D(leftBits | rightBits);
                    state = (short)(0 | (ushort)state >> 20);
                    state = (short)(31490 + ~state);
                    step = -1;
                    break;
                case 23:
                    state = (short)((int)((uint)state / (uint)~(state ^ state) >> 9) % state);
                    // G3B02E80 supplies a new index. The method returns here when the second
                    // expression below is 0.
                    index = AD004B06.G3B02E80();
                    if ((uint)state / 649269376u < (uint)((state / 683522736 == (state & 580157363) ? 1 : 0) / ~state & state))
                    {
                        step = 17;
                        break;
                    }
                    state = (short)((uint)(state ^ 8779280) % (uint)~state);
                    if ((state * -382879848 % 9591695 - state ^ state >> 1008722466 * (state >>> 11)) == 0)
                    {
                        return;
                    }
                    state = (short)(578279767u ^ (uint)state % 3716682775u);
                    step = -1;
                    break;
                case 24:
                    state = (short)(-1029515996 / (int)~((uint)state % (uint)state) - 1029518540);
                    current = orResult;
                    state = (short)(892848295 * state);
                    if ((uint)(state == state / state ? 1 : 0) > (uint)(-1 ^ state))
                    {
                        step = -2;
                        break;
                    }
                    state = (short)((uint)state % 3633173427u - 4294941021u);
                    step = -1;
                    break;
                case 25:
                    state = (short)(-1878145386 + -(int)((uint)(-1265709908 << state) % 471188257u) - 2129595273);
                    // Which object is passed depends on whether case 0, 8, 16, 24, 27 or 40 last
                    // assigned current.
                    KB89A51C.L89DBB34(index, current);
                    step = 26;
                    break;
                case 26:
                    state = (short)(state & (int)(((uint)state % 3038339345u & 1586481590u) - 76674737u));
                    state = (short)(-2094522613 * state);
                    index = (short)((96 | state) - -92943);
                    state = (short)(state - (int)((uint)(state + 447046190) % (uint)state) | (int)(48053u + (2903636139u + 687871526u % (uint)state)));
                    state = (short)(5989 + ((state >>> state) % state >>> state * state));
                    step = -1;
                    break;
                case 27:
                    state = (short)(4294959062u ^ (uint)(state & -484908920) / (uint)(state * -1732399727) & (uint)(2601955120u < (uint)state ? 1 : 0));
                    current = KB89A51C.HD0F6727(index);
                    step = 28;
                    break;
                case 28:
                    if (-(state / state >>> state / 1166033283) > (1118306592 ^ (state + 0) / -811893057))
                    {
                        step = 8;
                        break;
                    }
                    state = (short)((uint)(-1729437574 | 1964957854 * (state < state ? 1 : 0)) % (uint)(state >> 1627763742 % state | -1760215906));
                    state = (short)((-1582122597 | -1659755262 >>> state) - state - -14164050 - -1567966334);
                    step = -1;
                    break;
                case 29:
                    state = (short)(-state - -7823);
                    // firstLoaded is refreshed from current. Case 30 complements its IBBB3532
                    // result together with that of a new operand.
                    firstLoaded = current.J12218AC();
                    if (state == 0)
                    {
                        step = 31;
                        break;
                    }
                    state = (short)(1881883491 > -777620209 / state ? 1 : 0);
                    state = (short)(state ^ 1132607874);
                    if (((-1641094490 < state ? 1 : 0) << state ^ 487697024 >>> 2109514629 * (state - state)) == (-1371605328 ^ state + state ^ state) * state)
                    {
                        step = 11;
                        break;
                    }
                    state = (short)(-1296819814 + (986018655 ^ (-1306818814 & state | 2005492535)));
                    step = -1;
                    break;
                case 30:
                    state = (short)(548574768 ^ 548570545 + state);
                    PEAA23A2 loadedCopy = firstLoaded;
                    // With these complements, leftValue | rightValue in case 32 equals ~(a & b) of
                    // the two original ints.
                    leftValue = ~KB89A51C.AE0693AA().IBBB3532();
                    rightValue = ~loadedCopy.IBBB3532();
                    step = 31;
                    break;
                case 31:
                    state = (short)(state * state >>> state);
                    if (2139318719 >> (int)((uint)state % (uint)((int)((uint)state % 3271722282u) + state)) <= (int)~((uint)(591277232 | state) % (uint)state) / ~(state << (state >> state)))
                    {
                        step = 26;
                        break;
                    }
                    step = 32;
                    break;
                case 32:
                    if (state >>> ((state | 42447164) >> (int)(1007820337u % (uint)state)) + (int)((uint)state % (uint)state) < state % 2074401552 >>> 0)
                    {
                        step = 28;
                        break;
                    }
                    // Keeps leftValue | rightValue in intResult and reads a new byte operand. Case
                    // 36 wraps that byte, and case 39 passes the sum of the two.
                    intResult = new BF3E65B1(leftValue | rightValue);
                    byteOperand = AD004B06.I0B8C49A();
                    step = 34;
                    break;
                case 34:
                    state = (short)(764842777 - (state >> state));
                    if (state - -1167 % state == 0)
                    {
                        step = 2;
                        break;
                    }
                    state = (short)((-1889128630 | state) - -1889112156);
                    step = -1;
                    break;
                case 35:
                    state = (short)((uint)(state >>> (-90177868 + state | 1544879367)) % (uint)(state & -253786126) ^ 22921u);
                    step = 36;
                    break;
                case 36:
                    // secondLoaded is reused for an LFA9FE92 of the byte operand, which replaces
                    // the J12218AC result it held.
                    secondLoaded = new LFA9FE92(byteOperand);
                    step = 37;
                    break;
                case 37:
                    state = (short)(-(state == state ? 1 : 0) - state / state << 28);
                    if (-state + (40241 >>> state) == 0)
                    {
                        step = 19;
                        break;
                    }
                    if (state << (state << 18) >> (state ^ (int)(857748899u % (uint)~state)) % (state >> 15 ^ -872247540) < state >> (int)(833211011u / (uint)~state))
                    {
                        step = 32;
                        break;
                    }
                    state = (short)(state & (-1700263150 & ~state));
                    if (state + -518062680 == (state + 1275539259 & (-996759883 | state)) >> (state << state + (int)((uint)state / 2417112735u)))
                    {
                        step = 36;
                        break;
                    }
                    state = (short)(287530147 + state - 287524731);
                    step = -1;
                    break;
                case 38:
                    state = (short)((int)((uint)(state >> 31) / (uint)state >> 15) ^ (state ^ -759278969 ^ 1680648971) ^ -1231885148);
                    PEAA23A2 byteCopy = secondLoaded;
                    // Reads the int forms of intResult and of the byte wrapper; case 39 passes
                    // their sum.
                    rightValue = intResult.IBBB3532();
                    leftValue = byteCopy.IBBB3532();
                    state = (short)((int)(1745785232u % (uint)~state) * (-793473997 % (-637102662 >> state >> state / -1003622873)));
                    if (((ushort)(60448388 < state ? 1 : 0) ^ -66897495) == 0)
                    {
                        step = 21;
                        break;
                    }
                    state = (short)(9237u + (uint)(state - state > state ? 1 : 0) % (uint)(-15651048 << (int)(0u / (uint)state)));
                    step = -1;
                    break;
                case 39:
                    state = (short)(11536 + (byte)((uint)state / 58791u));
                    // In the default unchecked context this int addition wraps on overflow instead
                    // of throwing.
                    KB89A51C.H80E5739(new BF3E65B1(rightValue + leftValue));
                    state = (short)((uint)(state < 621231257 ? 1 : 0) / 4194302868u - 9984919u);
                    if ((sbyte)(743637494 * state) > ((uint)state < (uint)(1099173042 * (state / state)) ? 1 : 0) % ((663971901 | state) >>> state))
                    {
                        step = 32;
                        break;
                    }
                    index = (short)(-1828656700 + ((state >> state + 900356370 > 798436786 ? 1 : 0) ^ 1828722235));
                    state = (short)((state ^ ~state) >> ~((state | state) ^ state));
                    state = (short)(state << state - -state ^ -1073740006);
                    step = -1;
                    break;
                case 40:
                    state = (short)(-32817 + (-1447451600 & (ushort)(state + -1526541928)));
                    // Fetches the value at index and passes its J12218AC result straight to
                    // H80E5739.
                    current = KB89A51C.HD0F6727(index);
                    KB89A51C.H80E5739(current.J12218AC());
                    state = (short)(state & -645525717);
                    state = (short)((state ^ -1423679431) + 1423679929);
                    step = -1;
                    break;
                case 41:
                    state = (short)(3882 ^ -393179109 * state >>> -1357883117 + state);
                    // Final step: passes an int operand read from O0096E95 to H80E5739 as a
                    // BF3E65B1, then returns.
                    leftValue = AD004B06.O0096E95();
                    KB89A51C.H80E5739(new BF3E65B1(leftValue));
                    return;
            }
        }
    }
}
