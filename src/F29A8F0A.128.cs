public partial class F29A8F0A
{
    /// <summary>
    /// Runs a fixed sequence of KB89A51C and AD004B06 calls, steered by the ushort state. Most
    /// cases return to case 2, which picks the next case from state % 29. The arithmetic in each
    /// case sets state so that the remainder lands on the intended successor. Traced from seed 0,
    /// the route is 0, 1, 2, 3, 5, 6, a loop over 7–11, then 12–19, 22, a loop over 23–25, then
    /// 26–29, 31–50 and default, which returns. Changing any constant or the order of assignments
    /// changes which case runs next.
    /// </summary>
    private void CA9B9EA3()
    {
        // Slot number passed to HD0F6727 and L89DBB34. It is read with J72AFA1E or derived from
        // state or aux: case 1 gives -4 and case 34 gives -1 on the traced route.
        short slot = default;
        // Most recent value from HD0F6727, from AE0693AA or, in case 34, the combined result;
        // cases 3, 18, 24 and 45 copy it with J12218AC.
        PEAA23A2 operand = default;
        // left and right hold IBBB3532 results, mostly complemented. By De Morgan, ~a | ~b equals
        // ~(a & b) and ~a & ~b equals ~(a | b).
        int left = default;
        // Derived short. On the traced route it is 68 through cases 23–34, 3518 from case 35, and
        // 0 from case 46.
        short aux = default;
        int right = default;
        // Byte read by GE12518A in case 37 or set to seed + 31 in case 46; cases 39 and 48 wrap it
        // in LFA9FE92.
        byte code = default;
        // uint from C52F8EA1, shifted right logically in case 42 and in default.
        uint bits = default;
        // Scratch for the routing arithmetic. It is 0 for most of the traced route, which fixes
        // many conditions and divisions to known values.
        int mix = default;
        // Counter from GE12518A. Cases 10 and 24 subtract 1, and cases 11 and 25 loop while it is
        // non-zero, so a read of 0 wraps to 255 and gives 256 passes.
        byte pending = default;
        // Values carried between cases; scratch keeps one input while the other is fetched from
        // AE0693AA.
        PEAA23A2 held = default, combined = default, copy = default, scratch = default;
        // Routing value read by case 2 modulo 29; the ushort casts keep only the low 16 bits of
        // each result.
        ushort state = default;
        // Starts at 0. It is 1945440880 only between cases 10 and 11, and -1741777147 only between
        // cases 17 and 18.
        int seed = default;
        // Case to run next.
        int step = 0;
        while (true)
        {
            switch (step)
            {
                case 0:
                    seed = 0;
                    // With seed 0, ~seed is -1, so -332379112 % -1 = 0 and state starts at 0.
                    state = (ushort)(-332379112 % ~seed / ~seed);
                    // Both sides are 0 here (0 % 4294967295 on the left, 0 / -1 on the right), so
                    // control goes to case 1.
                    if ((uint)seed % (uint)~(1845760051 * seed / ~state) > (ushort)(((state & state) - 589935020 * state) / ~(state / ~state)))
                    {
                        step = 47;
                        break;
                    }
                    step = 1;
                    break;
                case 1:
                    // 0 + 65532 = 65532, which as a short is -4.
                    slot = (short)(state - -65532);
                    // A shift of 0 leaves 0, so mix is -1217840046 until case 2 sets it to 0.
                    mix = (state << 20 >> ~state) - 1217840046;
                    step = 2;
                    break;
                case 2:
                    {
                        // Example: 51969 = 29 × 1792 + 1 selects case 3, and 63397 leaves
                        // remainder 3, which selects case 7.
                        uint branch = state % 29u;
                        // Remainder 0 is handled here. It loads slot -4 and sets state to (-111 &
                        // 0) ^ 51969 = 51969, and breaks with step still 2, so the hub runs again.
                        if (branch == 0)
                        {
                            operand = KB89A51C.HD0F6727(slot);
                            mix = 50 & seed;
                            state = (ushort)(-111 & mix ^ 51969);
                            break;
                        }
                        // Remainders 1–27 map to cases in increasing order; 28 maps to 51, which
                        // only default handles.
                        step = branch switch
                        {
                            1 => 3,
                            2 => 4,
                            3 => 7,
                            4 => 8,
                            5 => 9,
                            6 => 11,
                            7 => 12,
                            8 => 14,
                            9 => 15,
                            10 => 16,
                            11 => 18,
                            12 => 19,
                            13 => 20,
                            14 => 24,
                            15 => 25,
                            16 => 26,
                            17 => 28,
                            18 => 32,
                            19 => 35,
                            20 => 36,
                            21 => 39,
                            22 => 41,
                            23 => 42,
                            24 => 43,
                            25 => 44,
                            26 => 48,
                            27 => 50,
                            _ => 51,
                        };
                        break;
                    }
                case 3:
                    // With mix 0 the product is below 1, so state is 1 + 0 - 1 = 0.
                    state = (ushort)((uint)((uint)(mix * state) < 1u ? 1 : 0) + (uint)mix / (uint)~mix - 1u);
                    KB89A51C.H80E5739(operand.J12218AC());
                    // mix 0 differs from 0 ^ (2051892092 + 15), so control goes to case 5.
                    if (mix != ((seed == 1337739672 ? 1 : 0) ^ 2051892092 + (15 | state)))
                    {
                        step = 5;
                        break;
                    }
                    mix = state + 1932857013 << mix << (int)((uint)mix / (uint)~((seed - state) / ~state));
                    state = (ushort)(54524 + (-89 - seed));
                    step = 2;
                    break;
                case 4:
                    state = (ushort)((int)(state % (uint)~mix) * seed);
                    step = 23;
                    break;
                case 5:
                    // Reads the pass count for the loop over cases 7–11.
                    pending = AD004B06.GE12518A();
                    step = 6;
                    break;
                case 6:
                    // 0 >> 0 stays 0. State then works out to 0 / -1309847452 + 63397 = 63397,
                    // which the hub maps to case 7.
                    seed = (short)(seed >> state * -state);
                    state = (ushort)((state * 1336334119 ^ (short)seed) / (370476328 / ~seed + ((-939371124 ^ state) - (seed << mix))) + 63397);
                    step = 2;
                    break;
                case 7:
                    // mix 0 leaves 889512842, which is below 3212216699, so state is 0.
                    state = (ushort)(3212216699u < (uint)(889512842 >>> mix) ? 1 : 0);
                    // scratch keeps the first AE0693AA result, so left comes from the second
                    // result and right from the first.
                    scratch = KB89A51C.AE0693AA();
                    left = ~KB89A51C.AE0693AA().IBBB3532();
                    right = ~scratch.IBBB3532();
                    // With mix, seed and state 0, the left side is the AND of two negative
                    // numbers, so it is negative and below 2050787203.
                    if ((27 / ~mix & -173848528 | (-603636945 & seed / -854350574) / (int)~(3624408119u / (uint)~state)) >= state + 2050787203)
                    {
                        step = 17;
                        break;
                    }
                    // On the complements this is 0x78D89768 ^ 0x78D839FD, which leaves 0xAE95 =
                    // 44693, and 44693 % 29 = 4 selects case 8.
                    state = (ushort)((-2027460457 | (state > 1728123155 ? 1 : 0)) ^ -2027436542);
                    step = 2;
                    break;
                case 8:
                    state = (ushort)((uint)seed / ~((uint)seed / 2132104365u));
                    // Hands H80E5739 the NAND of the two IBBB3532 results from case 7.
                    KB89A51C.H80E5739(new BF3E65B1(left | right));
                    mix = (mix >>> mix) * state >> ~seed;
                    // 28309 % 29 = 5, so the hub continues at case 9.
                    state = (ushort)(28309 ^ 607121648 * state);
                    step = 2;
                    break;
                case 9:
                    // (117907329 ^ 0) - 117907329 = 0.
                    state = (ushort)(((mix | 117907329) ^ (sbyte)(-mix)) + -117907329);
                    step = 10;
                    break;
                case 10:
                    // With mix and state 0 this subtracts exactly 1 from pending, and byte
                    // arithmetic wraps 0 to 255.
                    pending = (byte)(pending - (1 - mix % ~state));
                    // 607856270 / -971131986 truncates to 0, so seed is 1945440880; case 11 XORs
                    // it back to 0.
                    seed = 1945440881 - ((607856270 | seed) / -971131986 < 1300256021 ? 1 : 0);
                    // A byte is at most 255, so this comparison is false.
                    if ((byte)((uint)(-1811846505 + mix) / (uint)(seed >>> 5)) > 389983780)
                    {
                        step = 30;
                        break;
                    }
                    // 637804826 ^ 637840405 leaves 0x8D0F = 36111 in the low bits, and 36111 % 29
                    // = 6 selects case 11.
                    state = (ushort)(state + 637804826 ^ 637840405);
                    step = 2;
                    break;
                case 11:
                    {
                        // 0 / -1 is 0, so state is 0 again before case 6 uses it.
                        state = (ushort)(mix / ~mix % (176 << (byte)seed));
                        byte flag = pending;
                        seed ^= 1945440880;
                        // While pending is non-zero, control goes back to case 6, which again
                        // gives 63397 and re-enters case 7, producing one NAND per pass.
                        if (flag != 0)
                        {
                            step = 6;
                            break;
                        }
                        if (-(mix | (4146843575u > state ? 1 : 0)) == 0)
                        {
                            step = 34;
                            break;
                        }
                        // 235295124 ^ 235319967 leaves 0xE30B = 58123, and 58123 % 29 = 7 selects
                        // case 12.
                        state = (ushort)((seed | 235295124) ^ 235319967);
                        step = 2;
                        break;
                    }
                case 12:
                    // (58123 >>> 7) % -1 is 0, so state is 0 as long as the outer divisor is
                    // non-zero.
                    state = (ushort)((uint)((state >>> 7) % ~mix) % (uint)((1821977400 >>> state | (int)(2040142213u / (uint)~seed)) ^ -1114579688 % state));
                    step = 13;
                    break;
                case 13:
                    // Reads the slot that case 14 stores into.
                    slot = AD004B06.J72AFA1E();
                    mix = (mix << ~state) / -21577;
                    if ((mix ^ 0) != 0)
                    {
                        step = 46;
                        break;
                    }
                    // Evaluates to -604579223 + 604623369 = 44146, and 44146 % 29 = 8 selects case
                    // 14.
                    state = (ushort)((-887088599 | (mix % 1318502048 > state ? 1 : 0) - 1814638007) - -604623369);
                    step = 2;
                    break;
                case 14:
                    // ~seed % state is -1, and ~(-1 ^ 187620912) is 187620912, so the outer XOR
                    // gives 0.
                    state = (ushort)(187620912 ^ ~(~seed % state ^ 187620912));
                    operand = KB89A51C.AE0693AA();
                    // Stores the next AE0693AA result into the slot read in case 13.
                    KB89A51C.L89DBB34(slot, operand);
                    if (1511829181 + mix == 0)
                    {
                        step = 34;
                        break;
                    }
                    // 4199463432 % 4294967295, cast to int, is -95503864. That divides to 0 and
                    // leaves 48033, which selects case 15.
                    state = (ushort)(48033 + (int)(4199463432u % (uint)~(2072767128 & mix)) / 111911046);
                    step = 2;
                    break;
                case 15:
                    state = (ushort)(mix * -2021983295);
                    // The returned value is discarded.
                    KB89A51C.AE0693AA();
                    if (((mix >>> mix << mix) / ~state | -318480225) == 0)
                    {
                        step = 21;
                        break;
                    }
                    // Gives 0 / -1 + 63143 = 63143, which selects case 16.
                    state = (ushort)((int)((uint)(seed % ~seed) / 2686487308u) / (-626103398 >> ~mix >>> mix) - -63143);
                    step = 2;
                    break;
                case 16:
                    // A logical right shift of a positive value is never negative, so state is 0.
                    state = (ushort)((93907462 | mix) >>> (int)(2996105612u % (uint)~seed) < 0 ? 1 : 0);
                    step = 17;
                    break;
                case 17:
                    slot = AD004B06.J72AFA1E();
                    operand = KB89A51C.HD0F6727(slot);
                    state = (ushort)seed;
                    // With seed and state 0 this is 0 - (-1741777147 / -1) = -1741777147.
                    seed = (seed & 2047810623) - (-1741777147 >>> state) / ~seed;
                    if (-1575965131 + ((state << 0) % 985262242 > (state ^ -47873653) ? 1 : 0) == 0)
                    {
                        step = 1;
                        break;
                    }
                    // 52269 ^ 0 = 52269 selects case 18.
                    state = (ushort)(52269 ^ -(state % 2032183350));
                    step = 2;
                    break;
                case 18:
                    state = (ushort)mix;
                    // held keeps a copy of the slot loaded in case 17 for the NAND in case 19.
                    held = operand.J12218AC();
                    state = (ushort)(mix % ~state - 154887951 << seed * 1302286);
                    // seed goes back to 0 here (0 / ~mix with mix 0).
                    seed = (2092674571u < (uint)mix ? 1 : 0) / ~mix;
                    if ((-418716244 | mix >> (int)((uint)mix % (uint)~seed)) == (state << mix) + state << (state < 2250544799u ? 1 : 0))
                    {
                        step = 34;
                        break;
                    }
                    // The low bits of this intermediate are 0xA944 = 43332. The next line compares
                    // 43332 with a large logical shift and gives 1 ^ 12077 = 12076, which selects
                    // case 19.
                    state = (ushort)((103183152 >>> seed | 1007632411) + (1177957897 >>> state));
                    state = (ushort)(((uint)(state | seed) % (uint)~seed < (uint)(-884387462 >>> state) ? 1 : 0) ^ 12077);
                    step = 2;
                    break;
                case 19:
                    state = (ushort)(mix + 43332);
                    scratch = held;
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~scratch.IBBB3532();
                    // NAND of the next AE0693AA value and the copy held from case 18.
                    KB89A51C.H80E5739(new BF3E65B1(right | left));
                    // 5u / 4294967295u is 0, so the non-zero constant is not shifted and control
                    // goes to case 22.
                    if (1427537712 << (int)(5u / ~((uint)seed / 444905628u)) != 0)
                    {
                        step = 22;
                        break;
                    }
                    aux = (short)(-state);
                    state = (ushort)(-1695226278 + (179201959 - (state + -1516092633)));
                    step = 2;
                    break;
                case 20:
                    state = (ushort)(43332u + (uint)mix % (uint)((uint)mix < (uint)(31536 - state / ~seed) ? 1 : 0));
                    step = 21;
                    break;
                case 21:
                    step = 33;
                    break;
                case 22:
                    // Reads the pass count for the loop over cases 23–25.
                    pending = AD004B06.GE12518A();
                    step = 23;
                    break;
                case 23:
                    // With seed 0 and state 43332 (0xA944), (sbyte)state is 0x44, so aux is 68.
                    aux = (short)((seed ^ (sbyte)state) % 285894567);
                    slot = AD004B06.J72AFA1E();
                    // Each pass loads a slot; case 24 hands a copy of it to H80E5739.
                    operand = KB89A51C.HD0F6727(slot);
                    mix += 0;
                    // 68 × 1103039391 + 43332 wraps to 1992277888, which is above 1687454003, so
                    // control returns to the hub, which selects case 24.
                    if ((uint)(seed | 1687454003) >= (uint)(aux * 1103039391 + state))
                    {
                        step = 27;
                        break;
                    }
                    state = (ushort)(state * (-1155704775 >>> mix) - 319337585);
                    step = 2;
                    break;
                case 24:
                    state = (ushort)(43332 ^ mix * 47026);
                    KB89A51C.H80E5739(operand.J12218AC());
                    // (uint)(-1684495722) is 2610471574, and adding 1684495723 wraps to 1, so each
                    // pass subtracts 1 from pending.
                    pending = (byte)(pending - (1684495723u + (uint)(seed ^ -1684495722) % (uint)~seed));
                    if (~aux == 0)
                    {
                        step = 34;
                        break;
                    }
                    // 68 << 17 has no bits in the low half, so state is 0xFF0E = 65294, which
                    // selects case 25.
                    state = (ushort)(aux << 17 ^ 8978190);
                    step = 2;
                    break;
                case 25:
                    // 65294 - 21962 = 43332, the state that case 23 expects.
                    state = (ushort)(1028081553 + (-1028103515 + state));
                    // Repeats case 23 until pending is 0; a read of 0 in case 22 wraps and gives
                    // 256 passes.
                    if (pending != 0)
                    {
                        step = 23;
                        break;
                    }
                    if ((uint)(1357327614 ^ aux) <= (uint)(-(int)((uint)seed % (uint)aux) & aux))
                    {
                        step = 10;
                        break;
                    }
                    // 0 + 15908 gives 15908, and 15908 % 29 = 16 selects case 26.
                    state = (ushort)((uint)(seed % state) / 2008675002u + 15908u);
                    step = 2;
                    break;
                case 26:
                    // 68 % (large) is 68, and 68 / -1 + 43400 = 43332.
                    state = (ushort)((int)((uint)aux % (3187837104u ^ state % 673315075u)) / (int)~((uint)seed % (uint)aux) - -43400);
                    scratch = KB89A51C.AE0693AA();
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    left = ~scratch.IBBB3532();
                    // mix becomes -913033969 and stays negative until case 34 resets it.
                    mix |= -913033969;
                    if ((183173240 ^ mix) / -24999252 == 0)
                    {
                        step = 37;
                        break;
                    }
                    // held now keeps the NAND of the two values just fetched, for case 29.
                    held = new BF3E65B1(right | left);
                    state = (ushort)(1240787321 | aux / ~mix);
                    step = 27;
                    break;
                case 27:
                    if ((252349607 * state >>> ~mix | -mix * mix) == 0)
                    {
                        step = 40;
                        break;
                    }
                    seed *= 0;
                    // The XOR leaves 0xC3B4 = 50100, which selects case 28.
                    state = (ushort)(1665522153 ^ state - -1665413348);
                    step = 2;
                    break;
                case 28:
                    // The dividend is below 4294967295, so the quotient is 0 and 0 - 4294907527
                    // wraps to 59769.
                    state = (ushort)(((uint)(mix ^ mix - -2095786978) / (uint)~(seed >> state) >> (2124872359 >> -1273305793 + seed)) - 4294907527u);
                    step = 29;
                    break;
                case 29:
                    scratch = held;
                    right = ~KB89A51C.AE0693AA().IBBB3532();
                    // right and left are the complements of a fresh AE0693AA value and of the NAND
                    // held from case 26.
                    left = ~scratch.IBBB3532();
                    step = 31;
                    break;
                case 30:
                case 31:
                    state = (ushort)aux;
                    // With aux 68 the shift is by 4 and gives 17987611, below the unsigned form of
                    // the negative right side.
                    if ((uint)(287801778 >> state) > (uint)(6203 ^ mix))
                    {
                        step = 45;
                        break;
                    }
                    // The comparison gives 0, so state is 27307, which selects case 32.
                    state = (ushort)(((uint)(mix >> 2 >>> (-1356141821 ^ state / ~seed)) < (uint)((state >>> mix) * aux / 1312274089) ? 1 : 0) - -27307);
                    step = 2;
                    break;
                case 32:
                    state = (ushort)((aux & state) % aux - -68);
                    step = 33;
                    break;
                case 33:
                    // ~a & ~b equals ~(a | b), so combined is the NOR of the two inputs set up in
                    // case 29.
                    combined = new BF3E65B1(right & left);
                    step = 34;
                    break;
                case 34:
                    // 0 & seed is 0, which is below the constant, so state is 1.
                    state = (ushort)((uint)(0 & seed) < 3145810447u ? 1 : 0);
                    // 2076488059 - 2076422592 = 65467, and adding 68 gives 65535, which as a short
                    // is -1.
                    slot = (short)(2076488059 + (aux - 2076422592));
                    // Multiplying by 0 drops the second term, leaving seed << 25, which is 0 on
                    // the route.
                    mix = (seed << 25) - (19964171 | mix) * 0;
                    if ((uint)((state >> 23) - (int)((uint)mix / (uint)~(2116620602 >>> aux))) < (uint)((sbyte)seed & -923385103))
                    {
                        step = 29;
                        break;
                    }
                    mix = seed | seed;
                    if ((2014720036u ^ 672803363u / (uint)~mix) == (uint)(state == state % 993599540 ? 1 : 0))
                    {
                        step = 22;
                        break;
                    }
                    // operand is now the NOR result, which case 35 stores.
                    operand = combined;
                    if (-(state >>> (seed << 24)) >>> ~(-mix % -1137267524) > state)
                    {
                        step = 38;
                        break;
                    }
                    // Adds 15795, which selects case 35.
                    state = (ushort)(((sbyte)((471603759 == mix ? 1 : 0) / state) >>> 413582519 % ((496291585 >>> seed) * -1425581121)) + 15795);
                    step = 2;
                    break;
                case 35:
                    state = (ushort)(1 + -(int)((uint)aux / 2907367106u % 148368861u));
                    // Stores the NOR into slot -1, computed in case 34.
                    KB89A51C.L89DBB34(slot, operand);
                    // The low 16 bits of -1984819778 give aux 3518.
                    aux = (short)(-1984819777 ^ state);
                    // With mix 0 the numerator is 1 and the denominator is 308067935, so the
                    // quotient is 0 and the method goes on.
                    if ((aux == (aux ^ mix) ? 1 : 0) / (616135871 >> mix >> state + aux / -2062213570) != 0)
                    {
                        return;
                    }
                    state = (ushort)(3217313782u + (1077665830u | (uint)seed % (uint)(aux & 469944378)));
                    step = 2;
                    break;
                case 36:
                    state = (ushort)(-6536914 * aux + 1522026973);
                    step = 37;
                    break;
                case 37:
                    // Reads the byte that case 39 wraps.
                    code = AD004B06.GE12518A();
                    step = 38;
                    break;
                case 38:
                    if ((mix >> seed) + (-1568508031 | mix) + -41266530 == 0)
                    {
                        step = 31;
                        break;
                    }
                    if ((mix - (797317021 - mix ^ (mix == aux ? 1 : 0))) * ((271941257u < (uint)mix ? 1 : 0) >>> ~seed >>> (int)((uint)(850117435 >>> seed) / (uint)~-mix)) != 0)
                    {
                        step = 49;
                        break;
                    }
                    // Case 36's value wraps to 1, so this gives 1 + 33312 = 33313, which selects
                    // case 39.
                    state = (ushort)((state + 0 | (aux & state) >>> seed / state) + 33312);
                    step = 2;
                    break;
                case 39:
                    state = (ushort)(1 + (1596551564 % ~seed - 0));
                    held = new LFA9FE92(code);
                    step = 40;
                    break;
                case 40:
                    if ((uint)mix > (uint)aux)
                    {
                        step = 0;
                        break;
                    }
                    if ((aux | -1128390346) >= 1244239644 >> (-583580785 >> aux))
                    {
                        step = 22;
                        break;
                    }
                    // 1363883017 + 2931128990 / 1 wraps to 44711, which selects case 41.
                    state = (ushort)(1363883017u + 2931128990u / state);
                    step = 2;
                    break;
                case 41:
                    state = (ushort)(-591403210 ^ (mix ^ (int)(1478690612u | (uint)seed % (uint)aux) | -mix ^ -1665276637 + seed));
                    scratch = held;
                    bits = KB89A51C.AE0693AA().C52F8EA1();
                    // bits comes from the next AE0693AA value, and left from the LFA9FE92 held
                    // since case 39.
                    left = scratch.IBBB3532();
                    mix = ~(1455003957 >>> aux / ~(mix & 1369911301));
                    if ((uint)(2072658208 % ~((mix ^ mix) >>> 2065764105 - mix)) / (uint)(-(mix / mix)) != 0u)
                    {
                        step = 13;
                        break;
                    }
                    // With seed 0 this is 34669 + 3518 = 38187, which selects case 42.
                    state = (ushort)(34669u + (uint)aux % (uint)~-(int)((uint)seed / state % 4197824548u));
                    step = 2;
                    break;
                case 42:
                    state = (ushort)(553919504u > (uint)(state | ~mix) ? 1 : 0);
                    // The equality gives 0, so the count is left & 31: bits shifted right
                    // logically by the low five bits of left.
                    KB89A51C.H80E5739(new BF3E65B1((int)bits >>> (left & (31 ^ ((seed | seed) == ~state * -1421393590 ? 1 : 0)))));
                    // Reads the slot that case 43 loads.
                    slot = AD004B06.J72AFA1E();
                    state = (ushort)(state / -(sbyte)state - ((uint)(1663645619 * (-1165539662 + mix)) < (uint)~state ? 1 : 0));
                    if (state == 0)
                    {
                        step = 23;
                        break;
                    }
                    // 1288299378 ^ 1288305093 leaves 0x1AB7 = 6839, which selects case 43.
                    state = (ushort)(seed ^ 1288299378 ^ 1288305093);
                    step = 2;
                    break;
                case 43:
                    state = (ushort)(62016 + (aux - seed >> ((aux ^ (1118896802u > state ? 1 : 0)) >>> (int)(state % (uint)(aux % 94524588)))));
                    operand = KB89A51C.HD0F6727(slot);
                    // state + ~state is -1 for any state, so the final % makes seed 0.
                    seed = (-2046545777 >>> 163396511 * seed) / (state << -1396805757 % mix) % (state + ~state);
                    mix = (-1221015286 >> state | seed) * (state % (mix >> 12) >>> aux);
                    if ((state ^ 0) == 0)
                    {
                        step = 47;
                        break;
                    }
                    state = (ushort)(seed ^ (sbyte)mix);
                    // seed 0 makes the product 0, so state is 141, which selects case 44.
                    state = (ushort)((seed << 27) * (237177789 | state / ~(2081056696u < (uint)mix ? 1 : 0)) - -141);
                    step = 2;
                    break;
                case 44:
                    // Works out to 0: ~235816091 ^ 3518 is -235817254, minus 3518, plus 235820772.
                    state = (ushort)((~(235816091 >>> seed) ^ aux % (mix | -1331967480)) - aux - -235820772);
                    step = 45;
                    break;
                case 45:
                    // copy supplies bits in case 50.
                    copy = operand.J12218AC();
                    step = 46;
                    break;
                case 46:
                    aux = (short)((sbyte)((uint)seed % (uint)~mix) % (((uint)(-2034642043 + mix) < 1464305u ? 1 : 0) + -57));
                    // seed is 0, so code is 31.
                    code = (byte)(seed - -31);
                    step = 47;
                    break;
                case 47:
                    // State 0 gives the unsigned form of -1443736466 divided by 4294967295, which
                    // is 0.
                    state = (ushort)((uint)(1443736466 / ~state << state) / (uint)~(mix << state));
                    if ((uint)((seed & mix) * 1963543322) > (uint)(-1976 / ~(1 * mix)))
                    {
                        step = 5;
                        break;
                    }
                    seed = 16981 - state;
                    // The low half of 1041594783 is 31135; aux is 0.
                    state = (ushort)(1041594783 + (aux & aux));
                    if (aux + ~state >= (short)(~(161722369 >> mix) * (mix << 14)))
                    {
                        step = 31;
                        break;
                    }
                    // With aux 0 this is 61505 + (0 | 1 ^ 0) = 61506, which selects case 48.
                    state = (ushort)(61505 + (~~aux | ((uint)seed > (uint)mix ? 1 : 0) - aux / state ^ aux));
                    step = 2;
                    break;
                case 48:
                    state = (ushort)(-2095611366 + (aux - -2095642501));
                    // combined now holds LFA9FE92(31); case 50 reads it as a shift count.
                    combined = new LFA9FE92(code);
                    aux = (short)(-1531678815 + (mix >>> 16) << (-634524495 & seed / ~aux));
                    step = 49;
                    break;
                case 49:
                    // With seed 16981, seed / seed is 1. The low byte of 2276614934 is 0x16, so
                    // seed becomes ~22 = -23.
                    seed = ~(sbyte)((uint)seed / (uint)seed + 2276614933u);
                    if (2728077885u % (uint)((-1373481295 + (state << 28)) % ((-1498531950 | aux) >> (seed < 699434912 ? 1 : 0))) == 0u)
                    {
                        step = 34;
                        break;
                    }
                    aux = (short)((uint)((seed ^ 23482) / 1007746308) % (uint)(seed | (seed == aux ? 1 : 0)));
                    // aux is 0 here, so state is 19660, which selects case 50.
                    state = (ushort)((aux >>> 30) - -19660);
                    step = 2;
                    break;
                case 50:
                    state = (ushort)(((uint)mix > 2216108958u ? 1 : 0) - -31135);
                    scratch = combined;
                    bits = copy.C52F8EA1();
                    right = scratch.IBBB3532();
                    if (1469562901u / (uint)~aux / state >> seed != 0u)
                    {
                        step = 6;
                        break;
                    }
                    // The low bits work out to 42397, and 42397 % 29 = 28 selects case 51, which
                    // only default handles.
                    state = (ushort)((int)((uint)(state - state ^ state) % 3870147857u) - ((seed & -778934013) * (872432933 >>> mix) ^ state) - 193579080);
                    step = 2;
                    break;
                default:
                    state = (ushort)(-533304024 % (int)~((uint)~seed / 179159313u) >> aux ^ 31135);
                    // With mix 0 the mask's low five bits are 31, so bits from case 50 is shifted
                    // right logically by the low five bits of LFA9FE92(31)'s IBBB3532.
                    KB89A51C.H80E5739(new BF3E65B1((int)bits >>> (right & -573543853 + 1074274108 * (45911325 - (1371178783 & mix)))));
                    return;
            }
        }
    }

    /// <summary>
    /// Routes on state modulo 6. The traced order is case 0, case 1 and the loop after the switch,
    /// then cases 2, 3 and 4, and finally default, which returns.
    /// </summary>
    private void I4129B0C()
    {
        // second and first hold raw I70C8989 values in case 0, which are summed after case 1; in
        // case 3 they hold complements.
        long second = default;
        // 676431049 after case 0; case 3 turns it into 3618536247.
        uint mix = default;
        long first = default;
        // Slot from G3B02E80 in case 2; case 3 resets it to -1.
        short index = default;
        PEAA23A2 slotValue = default;
        short state = 1;
        // -1 >> n is -1 for every n, so this is -32023 ^ (-1 | 1) = 32022, which is 0 mod 6.
        state = (short)(-32023 ^ (-state >> (-1246816076 << state) | state));
        while (true)
        {
            // Negative states are taken as their 32-bit unsigned form.
            switch ((uint)state % 6u)
            {
                case 0:
                    {
                        // 1638979864 ^ 32022 is 1638966286, so state becomes 1 and the next pass
                        // selects case 1.
                        state = (short)(1638966287 + -(1638979864 ^ state));
                        PEAA23A2 top = KB89A51C.AE0693AA();
                        second = KB89A51C.AE0693AA().I70C8989();
                        first = top.I70C8989();
                        // (1 << 9) + 676430537 = 676431049; the division adds 0.
                        mix = (uint)((state << 9) - -676430537 + state / -1153596800);
                        continue;
                    }
                case 1:
                    // Leaves the switch so the loop after it runs.
                    break;
                case 2:
                    // -28430 ^ -28429 = 28429 ^ 28428 = 1.
                    state = (short)(-~~state ^ -28429);
                    do
                    {
                        index = AD004B06.G3B02E80();
                    } while (mix / 1721191964u != 0u);
                    // The shift's low five bits are 9 + 9 = 18, so 2234583314 >> 18 = 8524, and
                    // 3521 + 8524 = 12045, which is 3 mod 6.
                    state = (short)(3521u + ((uint)state % 3164473473u + 2234583313u >> (int)mix + (1134182153 & (859268159 | state))));
                    continue;
                case 3:
                    {
                        bool storeSum = false;
                        // (12045 + 1) % -12046 is 0, so state becomes 1.
                        state = (short)((state - (int)~(mix - mix)) % ~state ^ 1);
                        slotValue = KB89A51C.HD0F6727(index);
                        state = (short)(state & 713259921);
                        // 1 - 76407221 differs from 1 - 1476631891, so this does not break.
                        if ((2005851181 & state) - 76407221 == state + -1476631891)
                        {
                            break;
                        }
                        do
                        {
                            PEAA23A2 copied = slotValue.J12218AC();
                            do
                            {
                                // Multiplying by uint.MaxValue negates modulo 2^32: 676431049
                                // becomes 3618536247.
                                mix *= uint.MaxValue;
                                // With state 1, 1 % 14134907 is 1 and 1 % 1 is 0, so storeSum
                                // stays false.
                                if ((uint)state % (uint)(state % (int)(mix >> ~(int)mix)) != 0u)
                                {
                                    storeSum = true;
                                    break;
                                }
                                PEAA23A2 current = copied;
                                first = ~KB89A51C.AE0693AA().I70C8989();
                                second = ~current.I70C8989();
                                // NAND of the next AE0693AA value and the copy of slotValue.
                                KB89A51C.H80E5739(new G430389D(first | second));
                            } while ((2903067578u | mix) == 0u);
                            if (storeSum)
                            {
                                break;
                            }
                        } while ((1863563825 ^ state) + -1472542045 << 0 >>> (int)mix == 0);
                        if (storeSum)
                        {
                            break;
                        }
                        state = (short)(-1054615285 % (state | (int)(mix * mix % 3943823514u)));
                        // 3618536247 >>> 23 is 431, and 431 + 65104 = 65535, which as a short is
                        // -1.
                        index = (short)(((int)mix >>> (int)mix) - -65104);
                        state = (short)(2912340516u | mix);
                        // 4294967295 / 3618536247 = 1, and 1 - 4294943347 wraps to 23950, which is
                        // 4 mod 6.
                        state = (short)(uint.MaxValue / mix - 4294943347u);
                        continue;
                    }
                case 4:
                    state = (short)(-1225 + (int)((uint)(state >>> (int)mix) / (495797910u % mix) / (uint)~(state % state)) * (state - 1209749256 ^ (int)(3800382604u ^ mix) / 1453341338));
                    slotValue = KB89A51C.HD0F6727(index);
                    state = (short)((-1137356369 - state % state) % ~state - state);
                    // Low bits: 0xC5E3 ^ 0x7B37 ^ 0x96F1 = 0x2825 = 10277, which is 5 mod 6.
                    state = (short)(2992096739u ^ (mix ^ 1710855921u));
                    continue;
                default:
                    state = (short)(-20210 + (state + state * (2147483648u > (uint)state ? 1 : 0)));
                    // Hands on a copy of slot -1, loaded in case 4.
                    KB89A51C.H80E5739(slotValue.J12218AC());
                    return;
            }
            do
            {
                // Hands H80E5739 a G430389D of the sum of the two raw values from case 0.
                KB89A51C.H80E5739(new G430389D(second + first));
            } while (2010232888 / (-state - (int)((uint)(state & (int)mix) % (uint)state)) == 0);
            // 1026914226 is even, so with state 1 this gives 0 ^ 28430, which is 2 mod 6.
            state = (short)(-1178796374 * -(1026914226 & state) / state ^ 28430);
        }
    }

    /// <summary>
    /// Takes one AE0693AA value, stores it with L89DBB34 in slot 17, loads slot 17 back and hands
    /// H80E5739 a J7BCC4B5 of it. The inner steps run 0, 1, 0, 2, 3, 0, 4, 0 and default.
    /// </summary>
    private void L196B03E()
    {
        while (true)
        {
            short slot;
            uint mix = 1u;
            // mix is 1, so the left side is 128 and the right side is 0, and the block runs.
            if (mix << 7 > (uint)((int)((uint)(-(int)mix / 478682164) % 2360394257u) >> 0))
            {
                // 1 - 2407950779 wraps to 1887016518.
                mix -= 2407950779u;
                // The shift count's low five bits are 18, so 2578559261 >> 18 = 9836, and 9836 -
                // 9819 = 17.
                slot = (short)((-1716408035 >>> (int)((639782410u | mix) / 933034248u) * ((int)mix >> (int)mix)) - 9819);
                ushort mask;
                PEAA23A2 reference = KB89A51C.AE0693AA();
                // Low bits 0xC984 & 0x9646 = 0x8004 = 32772.
                mask = (ushort)(496814468u & mix);
                int step;
                // The right side is -29484634 / 1887049290 = 0, and no unsigned value is below 0,
                // so step starts at 0.
                if ((uint)(-(int)(447041968u * (mask & mix) >> mask)) < (uint)(((int)~mix >> (int)mix) / (int)(mask + mix) % (int)(2124414239u % ~(mask - mask % mix))))
                {
                    step = 1;
                }
                else
                {
                    // 3112 / 2407950778 is 0, so mix wraps to 3624373544, which is 0 mod 4.
                    mix = 3112u / (uint)(-(int)mix >> (int)(mix - mix)) - 670593752u;
                    step = 0;
                }
                bool restart = false;
                while (step >= 0)
                {
                    switch (step)
                    {
                        case 0:
                            {
                                // mix % 4 picks the route: 1 goes to case 2, 2 to case 4, 3 to
                                // step 5 (handled by default), and 0 stores and goes to case 1.
                                uint branch = mix % 4u;
                                if (branch == 1)
                                {
                                    step = 2;
                                }
                                else if (branch == 2)
                                {
                                    step = 4;
                                }
                                else if (branch == 3)
                                {
                                    step = 5;
                                }
                                else
                                {
                                    // The quotient is 0 here, so mix goes back to 1887016518.
                                    mix = 1887016518u ^ (mix | 2490032201u) / (uint)~(mix < 2754858121u ? 1 : 0);
                                    KB89A51C.L89DBB34(slot, reference);
                                    step = 1;
                                }
                                break;
                            }
                        case 1:
                            if ((uint)(1854553114 >> -(int)(3400973223u / mask)) <= (mix ^ 4229840777u))
                            {
                            }
                            // -3 >> 18 is -1, so the right side is x % 1 = 0, which the negative
                            // left side does not equal.
                            if ((-1733377761 | mask) == (int)mix % -((int)mix / -533027701 >> 18))
                            {
                                step = 3;
                                break;
                            }
                            // (sbyte)32772 is 4, and 4 - 1887016518 leaves low bits 0x69BE, so
                            // 0x8004 ^ 0x69BE = 59834.
                            mask = (ushort)(mask ^ (sbyte)mask - (int)mix);
                            // ~59834 ^ ~59819 = 59834 ^ 59819 = 17, so slot stays 17.
                            slot = (short)(~(mask | mask | mask) ^ -59820);
                            mix = (uint)(-126898951 / (int)mix);
                            // The quotient is 0, so mix is 891255445, which is 1 mod 4.
                            mix = (153763631u ^ mix) + 737491814u;
                            step = 0;
                            break;
                        case 2:
                            mix = 2722139346u ^ ((2656320712u ^ (151767694u ^ mix)) << 0) + (uint)(-32442712 >> (byte)mix * (mask * -1178886131));
                            step = 3;
                            break;
                        case 3:
                            // Loads slot 17 back into reference.
                            reference = KB89A51C.HD0F6727(slot);
                            // mask % mask is 0, so the shift count is -1, that is 31, and even
                            // 59834 << 31 is 0.
                            if (mask << ~(mask % mask) != 0)
                            {
                                step = 1;
                                break;
                            }
                            // -58288248 is a multiple of 4 and -365486462 is 2 mod 4, so mix is 2
                            // mod 4.
                            mix = (uint)(-365486462 ^ (int)(1696437429u - 3139586706u % mask) >> 8 & -58288248);
                            step = 0;
                            break;
                        case 4:
                            mix = (uint)((int)((uint)(-636852707 & ((uint)mask > (uint)mask ? 1 : 0)) % ((2117245855u | mix) + 3983097334u)) / 143692726);
                            KB89A51C.H80E5739(new J7BCC4B5(reference));
                            // A zero mask ends the inner loop and restarts the outer loop with mix
                            // 1.
                            if (mask == 0)
                            {
                                restart = true;
                                step = -1;
                                break;
                            }
                            // The shifted constant has 26 low zero bits, and the two constants sum
                            // to 3 mod 4.
                            mix = (4294967255u << (int)mix / mask + -1969205094) + 1546793228u + 3253612335u;
                            step = 0;
                            break;
                        default:
                            mix = (mix | mix) % ((mix << mask) + (mix - mix) & 1545296909u) - 773873723u;
                            step = -1;
                            break;
                    }
                }
                if (restart)
                {
                    continue;
                }
            }
            // Reached when the inner loop ends without a restart.
            break;
        }
    }
}
