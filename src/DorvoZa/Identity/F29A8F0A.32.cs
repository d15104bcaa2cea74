
public partial class F29A8F0A
{
  /// <summary>
  /// Runs as a state machine: `step` picks the case to run, most cases end by setting `step` to 3,
  /// and case 3 turns the 16-bit `state` into the next step through a remainder-by-30 table. The
  /// method leaves only through the `return` statements in cases 33, 34 and 63 or through
  /// `default`. Values move between cases only through the locals declared below. A case that reads
  /// `left`, `right`, `slot`, `value`, `operand` or one of the PEAA23A2 results therefore depends
  /// on an earlier case having set it during the same call.
  /// </summary>
  private void MF00E7A5()
  {
    // These PEAA23A2 locals carry values from one case to a later one. `value`, `item` and `copy`
    // come from KB89A51C calls, J12218AC or an LFA9FE92 constructor. `shifted`, `sum`, `signed`
    // and `combined` hold results that one case builds and a later case reads.
    PEAA23A2 value = default, item = default, shifted = default, sum = default,
        copy = default, signed = default, combined = default;
    // `left` and `right` are the two int operands that later cases combine with &, | or + into a
    // BF3E65B1. `key` feeds most branch conditions and also several shift counts.
    int left = 0, right = 0, key = 0;
    // `counter` is a byte snapshot taken from AD004B06.K6333086 in cases 15 and 25. Cases 20 and
    // 28 reduce it, and cases 21 and 29 test it. `operand` feeds the LFA9FE92 and IB9D9A21
    // constructors.
    byte flag = 0, operand = 0, counter = 0;
    uint raw = 0;
    short slot = 0;
    // Every assignment to `state` casts back to ushort, so only its low 16 bits survive between
    // steps; case 3 reads it modulo 30.
    ushort state = 0;
    // The result of this KB89A51C.AE0693AA call is discarded; only the call itself happens before
    // the loop starts.
    KB89A51C.AE0693AA();
    int step = 1;
    while (true)
    {
      switch (step)
      {
        case 0:
          state = (ushort)((state & -32729703) + 199);
          step = 4;
          continue;
        // Entry point of the loop: `key` gets the fixed value -31393 before any case reads it.
        case 1:
          key = -31393;
          step = 2;
          continue;
        case 2:
          // C# int shifts use only the low five bits of the count, and -31393 ends in binary
          // 11111, so `>>> key` shifts by 31. The positive 2108235188 shifts down to 0, the sum is
          // 65535, and the short cast makes `slot` -1. `key | key` is just `key`, so `state`
          // becomes 65536 - 31393 = 34143.
          slot = (short)(65535 + -(2108235188 >>> key));
          state = (ushort)(key | key);
          if (679786046 * (-1490129866 / key) % ~(state >>> 18) <= state * 1309091858)
          {
            step = 7;
            continue;
          }
          state = (ushort)(state - 1 - -24478);
          step = 3;
          continue;
        case 3:
          // The remainder is in 0..29. Remainders 1 to 29 each name a case below, and 0 maps to
          // case 0. Example: state 34143 gives 34143 - 30 × 1138 = 3, which selects case 13.
          step = (state % 30u) switch
          {
            1u => 9,
            2u => 11,
            3u => 13,
            4u => 15,
            5u => 17,
            6u => 18,
            7u => 20,
            8u => 21,
            9u => 22,
            10u => 25,
            11u => 27,
            12u => 28,
            13u => 29,
            14u => 30,
            15u => 32,
            16u => 34,
            17u => 35,
            18u => 40,
            19u => 41,
            20u => 42,
            21u => 45,
            22u => 46,
            23u => 47,
            24u => 49,
            25u => 51,
            26u => 53,
            27u => 56,
            28u => 61,
            29u => 63,
            _ => 0,
          };
          continue;
        case 4:
          // Loads `value` for whichever `slot` the last of cases 2, 17, 31 or 48 left.
          value = KB89A51C.HD0F6727(slot);
          step = 5;
          continue;
        case 5:
          // Moves `key` to a new value on each visit. When the comparison holds, control returns
          // to case 1, which resets key to -31393.
          key = -(key - -1572064327);
          if (state > (uint)(state - -1049795176))
          {
            step = 1;
            continue;
          }
          step = 6;
          continue;
        case 6:
          // The shift binds tighter than `&`, so this tests `state` against `(ushort)key` shifted
          // left by `state`.
          if ((state & (ushort)key << state) != 0)
          {
            step = 50;
            continue;
          }
          // `item` is what case 10 later complements into `right`.
          item = value.J12218AC();
          step = 7;
          continue;
        case 7:
          if (1763153295u / (uint)(key - state ^ state - -1752077312 >> -key) != 0u)
          {
            step = 2;
            continue;
          }
          step = 8;
          continue;
        case 8:
          // Three divisors are chained here: state must be nonzero, 2369455771 % state must be
          // nonzero, and the resulting quotient must be nonzero. Otherwise the division throws
          // DivideByZeroException.
          state = (ushort)(95314068 % (int)(1543884563u / (2369455771u % state)));
          flag = (byte)(336055950 * state);
          state = (ushort)(-1572025989 ^ key);
          step = 3;
          continue;
        case 9:
          state = (ushort)(-2100057695 + (flag ^ 2100060299));
          step = 10;
          continue;
        case 10:
          // Both operands are stored complemented. When case 12 ANDs them, ~A & ~B equals ~(A |
          // B), the NOR of the two IBBB3532 results. For example, A = 0b1100 and B = 0b1010 give
          // ~0b1110.
          left = ~KB89A51C.AE0693AA().IBBB3532();
          right = ~item.IBBB3532();
          state = (ushort)(-806568693 ^ key);
          state = (ushort)(-1946135664 + (-166827971 & -1080585697 << key));
          step = 3;
          continue;
        case 11:
          state = (ushort)(3861360264u % (uint)key / (uint)((int)((uint)key % state) % state) - 99901u);
          step = 12;
          continue;
        case 12:
          // Builds a BF3E65B1 from `left & right` and passes it to H80E5739. With operands
          // complemented by case 10 or 53, this value is the NOR of the original ints.
          KB89A51C.H80E5739(new BF3E65B1(left & right));
          if ((896392670 % key & 2039877147 / -(606413708 * key)) != 0)
          {
            step = 14;
            continue;
          }
          // Divides by `flag`, so a zero flag throws DivideByZeroException here. The `+= 41528` on
          // `state` wraps within 16 bits.
          key = 455348242 / flag;
          state += 41528;
          step = 3;
          continue;
        case 13:
          state = (ushort)((key / 891183153 + ~key >> key - (state + -1096019172)) - -4196);
          step = 6;
          continue;
        case 14:
          flag = (byte)(675133985u % (uint)~flag);
          state = (ushort)((1770540735 ^ flag) + -1770518798);
          step = 3;
          continue;
        case 15:
          state = (ushort)((key | -1570431672) - -1569870839);
          // One of the two places that reload `counter`; case 25 is the other.
          counter = AD004B06.K6333086();
          step = 16;
          continue;
        case 16:
          flag = (byte)(flag * -698381074);
          if ((-key & (833754302 >> (1913550866 | flag) > -144549422 ? 1 : 0)) <= -164718798 >> (int)((uint)(-1932980224 / (state | -1349882842)) / (uint)~(flag >> 27)))
          {
            step = 33;
            continue;
          }
          key = (int)((uint)(short)(-(flag / 1678196232)) % 3215650447u);
          if (~(flag * -618870468) >> flag == 0)
          {
            step = 4;
            continue;
          }
          state = (ushort)(-((2898125115u < (uint)(814392743 | state) ? 1 : 0) | 227545242) - -227560517);
          step = 3;
          continue;
        case 17:
          state = (ushort)(10490 ^ state >>> key);
          // Refreshes `slot` before case 18 loads `value` for it.
          slot = AD004B06.K42FE93E();
          if (((int)((uint)key / state) & ((key ^ key) & 815808958)) != 0)
          {
            step = 55;
            continue;
          }
          state = (ushort)(3819512443u - (uint)(-2109744196 * flag) / ~((uint)flag / (uint)flag & 1985681644u) - 3819490567u);
          step = 3;
          continue;
        case 18:
          state = (ushort)(4909 + ((byte)state & flag));
          value = KB89A51C.HD0F6727(slot);
          step = 19;
          continue;
        case 19:
          // Passes a J12218AC result of the freshly loaded `value` to H80E5739.
          KB89A51C.H80E5739(value.J12218AC());
          if ((-979287014 ^ (byte)((uint)(flag >> 28) % (uint)~(key & 1965869355))) == 0)
          {
            step = 60;
            continue;
          }
          state = (ushort)((flag ^ 1596651448) + -1596640389);
          step = 3;
          continue;
        case 20:
          state = (ushort)((4294967293u | (uint)((-139192523 >>> key) - -996341606) / (uint)(state + key)) - 4294962350u);
          // Lowers `counter` by 1 + (305190455 & key). Because 305190455 is odd, a key of 0 lowers
          // it by exactly 1, and a counter of 0 then wraps to 255.
          counter = (byte)(counter - (1 + (305190455 & key)));
          flag = (byte)(((sbyte)(flag & key) & flag) < (-1323101299 == state >> 21 ? 1 : 0) ? 1 : 0);
          state = (ushort)(((1251131407 >> key & key >> key) >> ((-2045667172 > key ? 1 : 0) << key)) / ~(flag << -state) - -59378);
          step = 3;
          continue;
        case 21:
        {
          state = (ushort)(4294947607u + 24634u % (uint)(flag - 311441408 ^ -1509214696));
          // `pending` is captured before `flag` and `key` change. While it is nonzero, control
          // returns to case 16, so case 21 repeats until the counter reaches zero.
          byte pending = counter;
          // XOR with a constant undoes itself, so two passes through these lines restore both
          // `flag` and `key`. Case 29 XORs `key` with the same constant.
          flag ^= 33;
          key ^= -1572032934;
          if (pending != 0)
          {
            step = 16;
            continue;
          }
          if (~(flag / -1055808719) != 0)
          {
            step = 24;
            continue;
          }
          flag = (byte)(~key << key);
          state = (ushort)((flag & flag) / flag % (int)(1555108374u ^ (uint)(state * key) / flag) - -46148);
          step = 3;
          continue;
        }
        case 22:
          state = (ushort)(1481713 + -(state * (517686646 & flag)));
          step = 55;
          continue;
        case 24:
          flag = (byte)(-1063309520 * ~state);
          state = (ushort)(flag + ((int)((uint)key % 12493u) >> -flag) ^ 12758);
          step = 3;
          continue;
        case 25:
          state = (ushort)(key * (flag / -1149089376 ^ state & 504887482) - 960904591);
          counter = AD004B06.K6333086();
          step = 26;
          continue;
        case 26:
        {
          // AE0693AA is called twice here. The first result is kept in `top` and ends up
          // complemented in `right`. The second result ends up complemented in `left`. Case 27
          // then builds their NOR with `left & right`.
          PEAA23A2 top = KB89A51C.AE0693AA();
          left = ~KB89A51C.AE0693AA().IBBB3532();
          right = ~top.IBBB3532();
          state = (ushort)(-(1159005998 * state));
          if ((uint)(2111412830 + (key ^ 66267975)) <= (uint)((short)(key ^ flag - 724593802) >> (558360049 >>> flag)))
          {
            step = 36;
            continue;
          }
          state = (ushort)((((key | 6184) == state * (flag * 1261316262) ? 1 : 0) | key) - -1572047405);
          step = 3;
          continue;
        }
        case 27:
          state = (ushort)(4158539511u + 1454726331u % (uint)(-22723927 * (flag + (flag >>> 12))));
          KB89A51C.H80E5739(new BF3E65B1(left & right));
          key = (int)((uint)(294283304 >>> (state | 0)) / (284780928u % state % 710938823u));
          state = (ushort)((uint)(-1819798016 + key) % (uint)(state * state >> key) - 354547458u);
          step = 3;
          continue;
        case 28:
          state = (ushort)((byte)(-state) - -20380);
          // This is uint arithmetic: (uint)cond - uint.MaxValue wraps to cond + 1. For cond 0, 0 -
          // 4294967295 = 1 mod 2^32. So `counter` drops by 2 when (uint)key exceeds 4250378191 and
          // by 1 otherwise, wrapping within a byte.
          counter = (byte)(counter - ((uint)((uint)key > 4250378191u ? 1 : 0) - uint.MaxValue));
          flag = (byte)(key >>> -(-668725880 | key) == (flag & (byte)key >>> 31) ? 1 : 0);
          state = (ushort)(-75694 + (445011992 * state / flag >>> (int)((uint)key / (uint)~key) + (1077767865 >>> (byte)state)));
          step = 3;
          continue;
        case 29:
        {
          state = (ushort)(20594 + (int)((uint)(state ^ -1506585710) % (2771292558u % state)) / ((-1869250934 >>> state) - 506032935) / ~key);
          // Same counter-driven loop as case 21, but it returns to case 26 while the snapshot is
          // nonzero. Here `flag` toggles with 161 instead of 33.
          byte remaining = counter;
          state = (ushort)(state + -15649);
          flag ^= 161;
          key ^= -1572032934;
          if (remaining != 0)
          {
            step = 26;
            continue;
          }
          if (-1013231339 - 1057286550 / (-1590946387 & state) % state == 0)
          {
            step = 38;
            continue;
          }
          state = (ushort)((uint)(((flag >> 5) - state) / -1) % (uint)~(flag >>> key) - 4294935952u);
          step = 3;
          continue;
        }
        case 30:
          state = (ushort)(flag + -1350541396 - -1350546181);
          step = 31;
          continue;
        case 31:
          slot = AD004B06.K42FE93E();
          value = KB89A51C.AE0693AA();
          key = (uint)(68 & flag) < (uint)key ? 1 : 0;
          if (942598551 < (int)((uint)(state | -149391847) % 3794333116u))
          {
            step = 59;
            continue;
          }
          state = (ushort)((3988265776u % (uint)key >> 12 > 1378739881u ? 1 : 0) - -6705);
          step = 3;
          continue;
        case 32:
          state = (ushort)(key % state ^ 4944);
          step = 33;
          continue;
        case 33:
          // Calls L89DBB34 with `slot` from case 2, 17, 31 or 48 and `value` from case 4, 18, 31
          // or 49.
          KB89A51C.L89DBB34(slot, value);
          if ((uint)(~(-1372886374 >>> state) - (key << (state >> 29)) - 996700794) < (uint)(key + 1))
            return;
          state = (ushort)(-1667588836 * state - 110373964);
          step = 3;
          continue;
        case 34:
          state = (ushort)((byte)(3381188232u ^ (uint)(-491171941 + state) % flag) - -4814);
          // `operand` comes from K6333086. Case 36 wraps it in LFA9FE92 and case 59 in IB9D9A21.
          operand = AD004B06.K6333086();
          state = (ushort)((state >> 3 & 915418936) >> 3);
          if (flag % 104742810 == (int)((uint)((byte)(3725806597u / state) >>> state) % (uint)(key % state >>> 0 >> (int)(flag % 254498724u))))
            return;
          flag = (byte)((-1954536942 + flag) * ((state >>> 18) * -768575861));
          if (1587957394 >>> (state | 624346666) / -155285758 >= (int)((uint)((int)((uint)(flag ^ 851059331) % 1796479024u) + key / 2008644768) % (uint)~(flag / ~(flag < flag ? 1 : 0))))
          {
            step = 1;
            continue;
          }
          state = (ushort)(key << 17 ^ 167839);
          step = 3;
          continue;
        case 35:
          state = (ushort)(69 ^ (int)((uint)(-(key * -157336800)) / (uint)~(flag < flag ? 1 : 0)) >> (state >> 5));
          step = 36;
          continue;
        case 36:
          // `item` wraps `operand`. `raw` is the C52F8EA1 result of a fresh AE0693AA call. `right`
          // is item's IBBB3532, which case 37 uses as a shift count.
          item = new LFA9FE92(operand);
          state = (ushort)((flag << 27) / (int)((uint)(key / -key) % 4294948530u));
          raw = KB89A51C.AE0693AA().C52F8EA1();
          right = item.IBBB3532();
          step = 37;
          continue;
        case 37:
          key = -(1443 % ~state);
          if (-(int)((uint)((1678513051 + key) * (int)(2311022769u / (uint)~flag)) % (uint)((state == key ? 1 : 0) % 407553042)) <= (state ^ -1621705661))
          {
            step = 1;
            continue;
          }
          state = (ushort)(flag >>> state);
          // Reinterprets `raw` as int and shifts it logically, so high bits fill with zeros. The
          // mask is 31 when (uint)key < 906924335 and 30 otherwise. With 30, the count loses its
          // low bit: right = 5 shifts by 4. Example: raw 0x80000000 with right 31 and mask 31
          // gives 1.
          shifted = new BF3E65B1((int)raw >>> (right & (30 ^ (906924335u > (uint)key ? 1 : 0))));
          step = 38;
          continue;
        case 38:
          state = (ushort)((state & 1234584764) + (key + key));
          if ((uint)(1408160613 + state + key) % 4171693997u < (uint)(1452415488 << state >> 14 >> 1))
          {
            step = 62;
            continue;
          }
          step = 39;
          continue;
        case 39:
          state = (ushort)(1202501129u / (uint)~(state - (478881545 & flag)));
          if ((3349684528u < (uint)(-100355922 | (state >>> 5) * 1973502395) ? 1 : 0) == flag)
          {
            step = 38;
            continue;
          }
          state = (ushort)(64398u ^ (uint)(key / ~(flag >>> state) << flag) % (uint)~key);
          step = 3;
          continue;
        case 40:
          state = (ushort)(state - 379194684 - -379130286);
          right = KB89A51C.AE0693AA().IBBB3532();
          // `left` reads the shifted value built in case 37, and `right` reads a fresh AE0693AA
          // result; case 41 adds them.
          left = shifted.IBBB3532();
          key = (-183021011 | key) - key / 1493201067 & 1968652649;
          state = (ushort)(state - 27093400);
          if ((uint)(key * -1439756284) <= (uint)(flag / (-1232101728 / ~flag - 163233967) - flag))
          {
            step = 10;
            continue;
          }
          state = (ushort)(flag >>> -(key - 834361530 & 1874) ^ 36499);
          step = 3;
          continue;
        case 41:
          state = (ushort)(((uint)key < (uint)key / 1177783044u ? 1 : 0) % (int)((uint)(128125706 - (flag << 20)) % (uint)(state << 7)) - -38504);
          // `sum` keeps right + left so that case 45 can complement it into `left`.
          sum = new BF3E65B1(right + left);
          flag = (byte)(((-207047788 < -1574824660 >> key ? 1 : 0) | ~flag + -1776255187) >> (short)state * key + (byte)state);
          if ((uint)(1093151334 * state) <= (uint)(39354 - flag))
          {
            step = 10;
            continue;
          }
          state = (ushort)(255229498 * flag - -422640986);
          step = 3;
          continue;
        case 42:
          state = (ushort)(-539225798 / (898841277 >>> (ushort)key + state) - -38508);
          step = 43;
          continue;
        case 43:
          operand = AD004B06.K6333086();
          step = 44;
          continue;
        case 44:
          flag = (byte)((state < (uint)key ? 1 : 0) - key ^ (int)((uint)key % (uint)(key >> 0)));
          if (state == 0)
          {
            step = 19;
            continue;
          }
          key = -(int)(1660960150u % (uint)(state / state)) | -371232066;
          if (1u < (uint)(2956030225u / flag < flag ? 1 : 0))
          {
            step = 48;
            continue;
          }
          state = (ushort)(26205 + flag);
          step = 3;
          continue;
        case 45:
        {
          state = (ushort)(24380 - ((flag >>> state << 20) + -768121563) - 768107439);
          PEAA23A2 next = new LFA9FE92(operand);
          if (-flag >= -((1778714241 >>> key ^ 2105819778 & key) % (int)(1059334587u / (uint)(key & 496650667))))
          {
            step = 62;
            continue;
          }
          // Both operands are complemented again. When case 46 ORs them, ~S | ~N equals ~(S & N),
          // the NAND of `sum` and the LFA9FE92 value.
          left = ~sum.IBBB3532();
          right = ~next.IBBB3532();
          if ((uint)key < (uint)(flag & -3))
          {
            step = 57;
            continue;
          }
          state = (ushort)((638125453u % (uint)(-1156278617 / (int)((uint)state / (uint)state)) & 285234701u) + 55565u);
          step = 3;
          continue;
        }
        case 46:
          state = (ushort)(-(~(flag * 2049390138) | (int)(1211050631u / state)) ^ 286594569);
          // With operands from case 45, `left | right` is the NAND of the two original ints.
          KB89A51C.H80E5739(new BF3E65B1(left | right));
          if ((flag < (flag | state) ? 1 : 0) - (1796835760 < state % state ? 1 : 0) >> 15 >= 679976861 << ((1654777869 | flag) << (1537044395 | flag)))
          {
            step = 39;
            continue;
          }
          state = (ushort)(flag / ~(-1199154145 / key / (-2118719680 / (int)(flag % 1319100677u))) ^ -2541);
          step = 3;
          continue;
        case 47:
          state = (ushort)(2109619175 + (-(1033700779 ^ flag) & -1294770463));
          step = 48;
          continue;
        case 48:
          slot = AD004B06.K42FE93E();
          // `state` is at most 65535, so `state / 1568513479` is always 0 and this product sets
          // `key` to 0 whatever `flag` holds.
          key = 735232 * (key | flag) * (state / 1568513479);
          if ((uint)((flag & -1902789189) << (int)((uint)state / (uint)state)) / (uint)((short)state * state) % (uint)~((int)((uint)key % flag) >> 3) != 0u)
          {
            step = 10;
            continue;
          }
          state = (ushort)(34074u + (uint)(~(-778730998 % ~key) / ~((state ^ -787182943) > key ? 1 : 0)) / (uint)~key);
          step = 3;
          continue;
        case 49:
          state = (ushort)(38504 + (ushort)((uint)((-1868025079 & state) - flag) / 165u));
          value = KB89A51C.HD0F6727(slot);
          step = 50;
          continue;
        case 50:
          if (state < (uint)(0 == flag * state ? 1 : 0))
          {
            step = 54;
            continue;
          }
          key = flag << 0 ^ flag >> 0 >>> (-1784457932 + key) / -526342000;
          if ((uint)(flag | 2067244464 - key) >= (uint)((int)(state ^ (uint)(flag | key) / (uint)(439903372 / state)) - (flag ^ state)))
          {
            step = 2;
            continue;
          }
          key = flag | -1950520905;
          if ((uint)(46507 > (int)(state / 623860995u) ? 1 : 0) == 2997744318u % (uint)(587842952 - (state > (uint)key ? 1 : 0)) >> (key >>> state))
          {
            step = 44;
            continue;
          }
          state = (ushort)(48685 + ((int)((uint)~flag % state * (3932099053u / (uint)key)) == key * 1670749209 * key ? 1 : 0));
          step = 3;
          continue;
        case 51:
          state = (ushort)((-1181963500 / key << (key << key ^ (key ^ flag >>> flag))) + 38504);
          // `copy` is what case 53 complements into `right`.
          copy = value.J12218AC();
          key = ~(key | 1630546613);
          if ((ushort)key > (uint)(-(state - (1402633236u > (uint)key ? 1 : 0))))
          {
            step = 55;
            continue;
          }
          step = 52;
          continue;
        case 52:
          // The byte cast limits `state` to 0..255 here. As a result, `key = -state` below lies in
          // -255..0.
          state = (byte)(2070574848 + key);
          if ((key ^ (int)(flag / (uint)~state)) == 0)
          {
            step = 8;
            continue;
          }
          key = -state;
          // `flag` is at most 255, so `flag / 3658007588u` is 0 and `state` is always 33326. Since
          // 33326 % 30 is 26, case 3 then picks case 53.
          state = (ushort)(33326u + flag / 3658007588u);
          step = 3;
          continue;
        case 53:
          state = (ushort)(state + (1906481802 | (-54823 | 1093336239 ^ key)) + -33325);
          // Loads complemented operands for the NOR that case 12 builds if case 55 sends control
          // there.
          left = ~KB89A51C.AE0693AA().IBBB3532();
          right = ~copy.IBBB3532();
          step = 54;
          continue;
        case 54:
          // Divides by `flag` and by `~key`, so both must be nonzero: flag not 0 and key not -1.
          key = (byte)(-709828990 / flag % ~key / ~key);
          step = 55;
          continue;
        case 55:
          if (key * -259475245 < key << (flag * (flag * flag) & key))
          {
            step = 52;
            continue;
          }
          if ((uint)~(flag % (uint)~key > flag ? 1 : 0) % (uint)(0 | -12616297 + (1042929185 << state)) == 0u)
          {
            step = 12;
            continue;
          }
          // Adding 64977 to a ushort wraps, which matches subtracting 559 modulo 65536.
          state += 64977;
          step = 3;
          continue;
        case 56:
          state = (ushort)((int)((uint)key / (uint)~(state + state >>> flag)) == 52822045 / state << 25 ? 1 : 0);
          // `combined` is read back into `right` by case 62.
          combined = new BF3E65B1(left | right);
          operand = AD004B06.K6333086();
          step = 57;
          continue;
        case 57:
          // The remainder by `flag` makes the new flag smaller than the old one, and requires the
          // old one to be nonzero.
          flag = (byte)(ushort)((uint)(key / 111839791) % flag);
          if (flag >= (uint)~((-1196022338 | state) + key))
          {
            step = 37;
            continue;
          }
          step = 58;
          continue;
        case 58:
          // `state` as a ushort can never be below a negative int, so the test gives 0, ~0 gives
          // 4294967295, and the remainder stays 3552479232. That value is -742488064 as an int;
          // negated, its low 16 bits are 30720, so `state` always becomes 30720.
          state = (ushort)(-(int)(3552479232u % (uint)~(state < -1406607997 ? 1 : 0)));
          if ((uint)((-181892078 ^ key) - key % ~flag >> 5) % (uint)~(key / -925347074 | (int)((uint)key / 4106139173u)) == (uint)(18305207 >> key) % (uint)(key / state - -1986061562) << flag + (-1551520491 - flag))
          {
            step = 43;
            continue;
          }
          step = 59;
          continue;
        case 59:
          // The sbyte cast reinterprets the byte: an operand of 200 becomes -56.
          signed = new IB9D9A21((sbyte)operand);
          step = 60;
          continue;
        case 60:
          state = (ushort)(-106434025 & flag + -383313232 | ~state);
          flag = (byte)((uint)(key + -903609576 ^ state) % (uint)(847856386 + ((state ^ -31049468) & state)));
          // A zero flag sends control back to case 58, which sets state to 30720 again.
          if (flag == 0)
          {
            step = 58;
            continue;
          }
          if ((uint)key >= (uint)(state / ~(key + key) << state))
          {
            step = 31;
            continue;
          }
          state = (ushort)((flag | -1823085226) - -1823132194);
          step = 3;
          continue;
        case 61:
          state = (ushort)((ushort)(flag - key >>> 3) - -38881);
          step = 62;
          continue;
        case 62:
          // `right` comes from case 56's `combined` and `left` from case 59's `signed`; case 63
          // adds them.
          right = combined.IBBB3532();
          left = signed.IBBB3532();
          key = state;
          if ((flag & -1709815246) % (flag / flag & -1188998903 ^ flag) <= (int)((uint)(-1308608616 | flag >> 31) / (uint)~((int)((uint)key % 2628174527u) / (flag % key | 1009883786))))
          {
            step = 5;
            continue;
          }
          state = (ushort)(49739 ^ (sbyte)(1233837105 ^ -key) % (int)~((uint)state % (uint)state));
          step = 3;
          continue;
        case 63:
          state = (ushort)(state * -1333413184 - 246586945);
          // Passes the sum right + left to H80E5739, then leaves unconditionally.
          KB89A51C.H80E5739(new BF3E65B1(right + left));
          return;
        default:
          return;
      }
    }
  }

  /// <summary>
  /// Runs a state machine over a uint `state`: case 0 maps state % 12 to the next step, and other
  /// cases load `slot`, `value`, `copy` and `index` from AD004B06 and KB89A51C, then pass results
  /// to H80E5739 or L89DBB34. The only way out is remainder 11, which selects step 21. No case
  /// handles 21, so `default` returns.
  /// </summary>
  private void NFAE1680()
  {
    short slot = 0;
    PEAA23A2 value = default;
    byte operand = 0;
    int index = 0;
    PEAA23A2 copy = default;
    uint state = 0u;
    int step = 0;
    // With state 0 both sides are 0: 2880795534 / 4294967295 is 0, and the right side masks with
    // 0. The test is false, so `step` stays 0 and execution starts at the table.
    if ((2880795534u - (state ^ state)) / (uint)~(-1631983721 * (-(int)state >>> 23)) != (445007282u & state & (state ^ state * state)) << 6)
      step = 4;
    while (true)
    {
      switch (step)
      {
        case 0:
          // Remainder 11 maps to 21, which has no case, so this is where the method ends.
          step = (state % 12u) switch
          {
            0u => 1,
            1u => 2,
            2u => 6,
            3u => 7,
            4u => 9,
            5u => 11,
            6u => 14,
            7u => 17,
            8u => 18,
            9u => 19,
            10u => 20,
            _ => 21,
          };
          continue;
        case 1:
          slot = AD004B06.D9859B23();
          value = KB89A51C.HD0F6727(slot);
          if ((uint)((int)state ^ (sbyte)(state & 3212747768u)) >= (state | 1303569015u))
          {
            step = 13;
            continue;
          }
          // From state 0 the test above fails, since 0 is below 1303569015. `state` becomes
          // 330873481, whose remainder by 12 is 1, so case 2 runs next.
          state = 330873481u + (0u | state);
          step = 0;
          continue;
        case 2:
          // By precedence this is state ^ ((1u << ~state) & state) ^ 330873481. For 330873481, the
          // low five bits of ~state are 22 and bit 22 of state is clear, so the middle term is 0
          // and the two XORs bring state back to 0.
          state = state ^ 1u << ~(int)state & (state % state ^ state) ^ 330873481u;
          KB89A51C.H80E5739(value.J12218AC());
          step = 4;
          continue;
        case 4:
          state = (uint)((int)(state >> 7) >> (state > (uint)(-1212842561 << (int)(state + state)) ? 1 : 0));
          state = (uint)((int)state / -2183);
          // With state 0 both lines above keep 0, so operand = 1 ^ (0 / 4294967295) = 1.
          operand = (byte)(1u ^ (uint)(-(int)state) / ~state);
          step = 5;
          continue;
        case 5:
          KB89A51C.H80E5739(new LFA9FE92(operand));
          if (-(-(int)state) * (int)state - (int)state != 0)
          {
            step = 8;
            continue;
          }
          // From state 0 the test above is 0. The short cast keeps -20950 from -2118144470, and
          // adding -611508364 gives 3683437982 as uint. Its remainder by 12 is 2, so case 6
          // follows.
          state = (uint)((short)(-2118144470 + ((int)state >> ((int)state >>> (int)state))) + -611508364);
          step = 0;
          continue;
        case 6:
          state = 5251585u + (state | 4155445755u);
          slot = AD004B06.D9859B23();
          state = (uint)(((int)(2426727054u / ~state) < 1512492443 ? 1 : 0) | (int)state % -32191089);
          state = (1949111341u & ~state) - 3516842893u;
          step = 0;
          continue;
        case 7:
          state = 3928396967u % (uint)((4294941575u == state ? 1 : 0) + 1268756537 % (int)state) - 122127355u;
          step = 8;
          continue;
        case 8:
          value = KB89A51C.HD0F6727(slot);
          state = state * 1077636283u ^ (uint)((int)(state >> 14) >> (int)state == -726228452 ? 1 : 0);
          if ((int)(state / state) % (int)(state << 1) == 0)
          {
            step = 10;
            continue;
          }
          state *= state / state & (2710594953u ^ state) | state ^ state % 2895439660u;
          state = 2498433514u * state - 2497075704u;
          step = 0;
          continue;
        case 9:
          state = (1236201919u / (uint)~((int)state / -2094300637) << (-81950848 ^ (int)state)) % (uint)((int)state >> (int)state);
          step = 10;
          continue;
        case 10:
          // `copy` is what case 14 stores back under `slot` through L89DBB34.
          copy = value.J12218AC();
          if ((int)(state / ~state) % ~(792189192 < (int)state ? 1 : 0) << (int)state != 0)
          {
            step = 5;
            continue;
          }
          state = (uint)(513650573 ^ -(int)state % (int)~state);
          step = 0;
          continue;
        case 11:
          state = (uint)(-1 ^ (int)(~state & 2686748179u) / (int)(3244524117u * (state * state)));
          step = 12;
          continue;
        case 12:
          slot = AD004B06.D9859B23();
          step = 13;
          continue;
        case 13:
          // Any nonzero state returns to case 10, so only a zero state reaches the test below.
          if (state != 0u)
          {
            step = 10;
            continue;
          }
          if ((short)(3196700708u / (uint)~((int)state % 1712874886)) >>> (int)state != (int)state % (int)~state % 932963493 >> 12)
          {
            step = 16;
            continue;
          }
          state = (2517041432u << ((int)state >> (state == state ? 1 : 0)) | 32670u) - 2161882852u;
          step = 0;
          continue;
        case 14:
          state = (uint)((short)state - -14150);
          value = copy;
          KB89A51C.L89DBB34(slot, value);
          step = 15;
          continue;
        case 15:
          state = (uint)(-1013376744 / (int)~state) - (state - 1292184589u >> 19);
          step = 16;
          continue;
        case 16:
          // The inner divisor (int)state / -257399364 is 0 whenever |(int)state| < 257399364, and
          // dividing by it throws DivideByZeroException.
          slot = (short)(-590348288 << (int)state / ((int)state / -257399364) ^ 65534);
          if (state == 0u)
          {
            step = 1;
            continue;
          }
          state = 250257170u ^ state;
          step = 0;
          continue;
        case 17:
          state = (uint)((int)state % 1124103313 - -165314798);
          value = KB89A51C.HD0F6727(slot);
          state *= (uint)((int)state % (int)state);
          if ((2376436268u ^ state * state) == 0u)
          {
            step = 15;
            continue;
          }
          state = (state ^ 989997230u) + 2451792726u;
          step = 0;
          continue;
        case 18:
          state = 1931074191u - state ^ 2784251531u;
          KB89A51C.H80E5739(value.J12218AC());
          if (~state / ~state == state)
          {
            step = 12;
            continue;
          }
          state = (1745884179u / ~state & 406228530u) % ~(state / ~(state | state ^ state)) ^ 4214731053u;
          step = 0;
          continue;
        case 19:
          state = (uint)(462270507 * ((int)state % -1631721967) ^ -789400945);
          // `index` is later passed through I6BBFA37 into the D6292AA6 value that case 20 hands to
          // H80E5739.
          index = AD004B06.MA8FE9B1();
          state = (uint)((int)~state / (int)~state | -1985806193) - (uint)((int)state >> (int)state + 1813999675) * state;
          state = (uint)((-(int)(state / state) & -1233754145) / (int)~((state >> 24) / state) ^ -894684445);
          step = 0;
          continue;
        case 20:
          state = (uint)(((int)state > 196334730 << (int)state - 850183204 ? 1 : 0) % ~((int)(state >> (int)state) / 1729175189) - 1985806193);
          KB89A51C.H80E5739(new D6292AA6(I6BBFA37(index)));
          if (state >> (int)state == 0u)
          {
            step = 4;
            continue;
          }
          step = 0;
          continue;
        default:
          return;
      }
    }
  }

  /// <summary>
  /// Uses two nested loops: the outer one derives `state`, `slot` and `value` from `key`, and the
  /// inner one switches on state % 3. Remainder 2 stores `value` under `slot` and returns.
  /// Remainder 0 stores it and may set `restart`. Remainder 1 reloads `slot` and `value`.
  /// </summary>
  private void IF3B4B15()
  {
    short mix = 0;
    int key = 4;
    while (true)
    {
      // With the starting key of 4, this is (4 + 977283656) ^ (22 & 1368568353). The mask's low
      // bits are 00001, so the AND is 0, and the ushort cast keeps 977283660 mod 65536 = 10828.
      ushort state = (ushort)(key - -977283656 ^ 21 + key / key & 1368568353);
      // With key 4 and state 10828: 4 ^ 10828 = 10824, ~10824 = -10825, and adding 76359 gives
      // 65534, which the short cast turns into -2.
      short slot = (short)(~(key ^ state) + 76359);
      PEAA23A2 value = KB89A51C.AE0693AA();
      key = state << 17 >>> (0 & state);
      // On the first pass key becomes 10828 << 17 = 1419247616, whose top five bits give 10. State
      // then becomes 1419247616 + (10828 % 10) - 1419210631 = 36993, which is divisible by 3, so
      // the default case runs first.
      state = (ushort)(key + state % 1596051618 % (key >>> 27) - 1419210631);
      bool restart = false;
      while (!restart)
      {
        switch (state % 3u)
        {
          case 1u:
            // Only the call takes effect; its result is discarded.
            KB89A51C.AE0693AA();
            mix = (short)((-768365513 >> (~state | (int)(3819552816u / state))) + (310447360 >>> key));
            slot = (short)((-222435908 | ((key ^ mix) - -1929303802) / (532297271 + mix)) - -65534);
            value = KB89A51C.AE0693AA();
            mix = (short)(554402190 >> (mix >>> 14));
            state = (ushort)(-297820129 * (key << 960239287 + (-382840779 ^ key)) - 2147424627);
            break;
          case 2u:
            KB89A51C.L89DBB34(slot, value);
            // This is the method's only exit.
            return;
          default:
            state = (ushort)((uint)(key >> (-38813517 - state) / (key + key)) / 4074053632u - 4294956468u);
            KB89A51C.L89DBB34(slot, value);
            // When `restart` is true, the inner loop ends and the outer loop rebuilds `state`,
            // `slot` and `value` from the current `key`.
            restart = ((int)((uint)key % 1605799060u >> 25) & (240378471 ^ ~state)) >>> state >= ((uint)(1454261162u > (uint)key ? 1 : 0) < (uint)(135 | 1066601121 + state | 2133278375) ? 1 : 0);
            break;
        }
      }
    }
  }
}
