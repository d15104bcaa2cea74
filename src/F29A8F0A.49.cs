public partial class F29A8F0A {

  /// <summary>
  /// Runs as a stage machine. `stage` picks the next case, and `selector` is recomputed after most
  /// steps to choose the stage after that. Every exit path calls KB89A51C.H80E5739 before
  /// returning.
  /// </summary>
  private void B925BD39() {
    int mix = default;
    short slot = default;
    F29A8F0A.PEAA23A2 entry = default;
    short counter = default;
    byte flag = default;
    F29A8F0A.PEAA23A2 pending = default;
    // `current` is read once here. Both masks start as bitwise complements of I70C8989() taken
    // from two separate AE0693AA() calls.
    F29A8F0A.PEAA23A2 current = KB89A51C.AE0693AA();
    long lowMask = ~KB89A51C.AE0693AA().I70C8989();
    long highMask = ~current.I70C8989();
    // 18214 is the starting selector. With the arithmetic below it never reaches case 28 directly
    // and first lands on the default case.
    ushort selector = 18214;
    int stage;
    // Worked example: the shift count is masked to 5 bits, so 18214 & 31 = 6 and 36428 >>> 6 =
    // 569. After the & the value is divided by something larger than itself, giving 0. 18214 <= 0
    // is false, so the else branch runs.
    if (selector <= (int)((uint)(selector + selector >>> (selector & selector) & 519726589) / (uint)(200277881 | selector))) {
      stage = 28;
    } else {
      // The left side is at least 993840952, and the right side is below that. The comparison
      // gives 1, so selector = 1 + 25345 = 25346. Since 25346 % 19 = 0, the dispatch goes to the
      // default case.
      selector = (ushort)(((selector >>> selector | 993840952) > (selector | 832924120) ? 1 : 0) - -25345);
      stage = 0;
    }
    while (true) {
      switch (stage) {
        case 0:
          // Only the selector modulo 19 matters here. Every residue maps to a case, and 0 falls to
          // the default, which reaches case 38 through the discard arm.
          stage = (selector % 19u) switch {
            1 => 1, 2 => 5, 3 => 7, 4 => 8, 5 => 9, 6 => 10, 7 => 11, 8 => 13, 9 => 15,
            10 => 16, 11 => 20, 12 => 22, 13 => 24, 14 => 26, 15 => 29, 16 => 32, 17 => 33, 18 => 36,
            _ => 38,
          };
          continue;
        case 1:
          // The shift count is 18214 & 31 = 6, so 1 >>> 6 is 0 and the selector resets to 18214.
          // Case 2 then jumps straight to case 35.
          selector = (ushort)((1 >>> selector) - -18214);
          stage = 2; continue;
        case 2:
          stage = 35; continue;
        case 3:
          flag = AD004B06.GD885A96();
          stage = 4; continue;
        case 4:
          // A zero selector would make the `%` on the next line throw DivideByZeroException, so
          // that path skips to case 12 instead.
          if (selector == 0) { stage = 12; continue; }
          // All int arithmetic in this method is unchecked. Overflow wraps around, and casts to
          // ushort, short or byte keep only the low bits.
          mix = (int)(selector % 422707200u / (uint)(~selector * (33683598 % selector)));
          if ((uint)((int)((uint)mix % 3073662209u) / 69397968 + (1655571889 >> -1802924482 / ~-mix)) < (uint)(5219 >> -(selector >> mix * -1886334277))) { stage = 19; continue; }
          selector = (ushort)(147089831u % (uint)(mix + 588592791) ^ 147100075u);
          stage = 0; continue;
        case 5:
          selector = (ushort)(638835704 + mix ^ 638819550);
          slot = AD004B06.D5A301AF();
          stage = 6; continue;
        case 6:
          entry = KB89A51C.HD0F6727(slot);
          counter = (short)((1511740682u + selector % 1428791952u) / (uint)(((mix | -557931599) > selector ? 1 : 0) ^ 397242478));
          if ((uint)mix < (uint)(-382648158 == ~(-514337351 * counter) ? 1 : 0)) { stage = 25; continue; }
          if ((uint)(469665257 * counter) < (uint)(1773769238 & -2146235123 >>> selector)) { stage = 4; continue; }
          selector = (ushort)(counter + (int)((uint)(counter + 1) % (byte)selector) ^ 6802);
          stage = 0; continue;
        case 7:
          selector = (ushort)(((int)((uint)mix / selector) > selector ? 1 : 0) - -18214);
          // `pending` keeps the J12218AC() result of the current entry so case 8 can build masks
          // from it later.
          pending = entry.J12218AC();
          if (((uint)(-2051926653 << counter) % 1846866068u & 2049249939u) / (uint)~(-348567374 >> selector) < (uint)mix / 3274113294u / (uint)(-1247282527 * selector) << (682913701 ^ selector)) { stage = 27; continue; }
          if ((1226461462 * (mix ^ -1367118805) == mix ? 1 : 0) % (1913420460 / ~(selector % ~mix)) != 0) { stage = 4; continue; }
          if (-148471031 * mix << mix != 0) { stage = 22; continue; }
          selector = (ushort)(-1193652396 + (mix + (selector << 16) - selector));
          stage = 0; continue;
        case 8: {
          // This selector value is overwritten two lines later by the & with 1479694857. Only the
          // final value drives the dispatch.
          selector = (ushort)((uint)(-mix) % (uint)~(counter % ~mix >> 31) - 4294949082u);
          F29A8F0A.PEAA23A2 source = pending;
          // The high mask is always the complement from a fresh AE0693AA() entry. The low mask
          // comes from the entry saved in `pending`.
          highMask = ~KB89A51C.AE0693AA().I70C8989();
          lowMask = ~source.I70C8989();
          selector = (ushort)(1479694857 & selector);
          stage = 0; continue;
        }
        case 9:
          // Registers a G430389D built from the OR of both masks. Because each mask is a
          // complement, the OR equals the complement of the AND of the two I70C8989() values.
          KB89A51C.H80E5739(new F29A8F0A.G430389D(highMask | lowMask));
          counter = (short)(mix / -counter >> (counter ^ 1723791244 >>> (mix == counter ? 1 : 0)));
          // While this condition holds, case 9 repeats itself and registers another G430389D each
          // time.
          if (mix - -1013795151 >= (mix ^ 1930806150)) { stage = 9; continue; }
          selector = (ushort)((32014502 & -(mix * -725727469 ^ (int)(1455246603u % (uint)~counter))) + -21003781);
          stage = 0; continue;
        case 10:
          selector = (ushort)(16896 ^ -1711498045 & (counter ^ counter));
          slot = AD004B06.D5A301AF();
          mix = -703073018 + ((1410250778 | selector) >> mix) % ~mix;
          if ((uint)counter / 3604455014u != 0u) { stage = 23; continue; }
          selector = (ushort)((1622408329 - mix >> -counter) + 1969521676);
          stage = 0; continue;
        case 11:
          selector = (ushort)((byte)(564705946u + (uint)(58758699 / mix) / 1149853573u) ^ 17050);
          stage = 12; continue;
        case 12:
          entry = KB89A51C.HD0F6727(slot);
          if ((-13386817 > (byte)mix ? 1 : 0) >>> selector == selector * 353580813) { stage = 31; continue; }
          selector = (ushort)((~selector | 4080716) ^ -64667);
          stage = 0; continue;
        case 13:
          selector = (ushort)((counter >>> (-counter & -729120352 << selector) << (-1929372520 | counter) / (mix >>> 31)) - -16896);
          KB89A51C.H80E5739(entry.J12218AC());
          stage = 14; continue;
        case 14:
          flag = (byte)(flag - (uint)((int)~((uint)mix / 2611795478u * 21890u) < (1210266208 | counter) ? 1 : 0));
          counter = (short)mix;
          selector = (ushort)((3141119276u / (uint)(mix << selector) == 1586117384u ? 1 : 0) ^ 408);
          stage = 0; continue;
        case 15: {
          selector = (ushort)(counter * (counter | 1460390445) ^ 570394);
          // The flag is copied before the selector changes. The branch tests the value that
          // AD004B06.GD885A96() or the flag arithmetic left behind.
          byte flagCopy = flag;
          selector ^= 1318;
          if (flagCopy != 0) { stage = 4; continue; }
          if ((counter << 1672575274 / selector ^ 0) != 0) { stage = 17; continue; }
          selector = (ushort)(counter * 34 - -107102);
          stage = 0; continue;
        }
        case 16:
          selector = (ushort)(18214 + ((byte)(1720575754 >>> 548395160 - mix) >>> 30));
          stage = 34; continue;
        case 17:
          flag = AD004B06.GD885A96();
          stage = 18; continue;
        case 18: {
          if ((mix & -1145903502) > (0 >>> -524362238 + mix) + 656732288 + (int)(3515822483u | (uint)counter % 1159249939u)) { stage = 9; continue; }
          // `latest` and the high-mask source are two separate AE0693AA() calls. The two masks can
          // match only if both calls return equivalent entries.
          F29A8F0A.PEAA23A2 latest = KB89A51C.AE0693AA();
          highMask = ~KB89A51C.AE0693AA().I70C8989();
          lowMask = ~latest.I70C8989();
          stage = 19; continue;
        }
        case 19:
          // Same combination as case 9: OR of the complemented masks, wrapped in G430389D and
          // registered.
          KB89A51C.H80E5739(new F29A8F0A.G430389D(highMask | lowMask));
          counter = (short)(mix * -14543);
          selector = (ushort)(52774 ^ -(int)(1219868312u / selector << (selector ^ selector)) % ~(sbyte)((selector > 2786069919u ? 1 : 0) & counter >>> counter));
          stage = 0; continue;
        case 20:
          selector = (ushort)(((uint)(selector - 892852485 << counter) / (uint)(counter ^ ~mix) < (uint)(mix >>> selector | counter >>> mix >> 22) ? 1 : 0) - -18213);
          stage = 21; continue;
        case 21:
          flag = (byte)(flag - ((mix & 193880706) - 33972225));
          counter = (short)(counter << (mix | counter) & 1426314755);
          if (-(counter & selector) + (sbyte)mix >>> (counter >>> (-2043357565 ^ counter) << 1) == 0) { stage = 23; continue; }
          stage = 0; continue;
        case 22: {
          byte pendingFlag = flag;
          // `counter` is a short, so adding -2810 wraps within 16 bits.
          counter += -2810;
          if (pendingFlag != 0) { stage = 18; continue; }
          // 0 % n is 0 for any nonzero n, so `counter` becomes 0 unless the divisor is zero, which
          // throws.
          counter = (short)(0 % ((selector | mix) + 1562270877));
          if ((int)((uint)counter / 3995362995u) % (-1827355005 >>> (selector ^ 975011739)) - (selector >> 4) <= (1862594747 | mix)) { stage = 37; continue; }
          selector = (ushort)(mix * -1154856960);
          stage = 23; continue;
        }
        case 23:
          mix = counter * -133191915;
          slot = (short)(395391744 + -395326210 % (counter - 673188104));
          selector = (ushort)(487043750 + counter);
          if (-(-283211588 * selector) == 0) { stage = 14; continue; }
          selector = (ushort)(52662 ^ -(selector < (uint)mix ? 1 : 0));
          stage = 0; continue;
        case 24:
          selector -= 6928;
          stage = 25; continue;
        case 25:
          entry = KB89A51C.AE0693AA();
          if (2376668076u / (uint)~mix + 3263997876u << -1021974349 - counter == 0u) { stage = 30; continue; }
          selector = (ushort)(selector * (-233119315 ^ (370523831 | selector)) - -1843996467);
          stage = 0; continue;
        case 26:
          selector = (ushort)(mix * 42 - -45734);
          stage = 27; continue;
        case 27:
          // Stores `entry` under `slot` in the registry. `slot` must already hold the value read
          // or computed by an earlier stage.
          KB89A51C.L89DBB34(slot, entry);
          stage = 28; continue;
        case 28:
          KB89A51C.AE0693AA();
          // mix == mix is always 1, so the left side is -832828217 shifted right by the low 5 bits
          // of counter. The result is negative, never zero, so this jump is not taken.
          if (-(832828217 * (mix == mix ? 1 : 0)) >> counter == 0) { stage = 6; continue; }
          slot = (short)((ushort)(short)selector - -19799);
          counter = (short)(mix + (selector < 1511228592 ? 1 : 0));
          selector = (ushort)(13201 + (869819342 & counter / selector));
          stage = 0; continue;
        case 29:
          selector = (ushort)((1681224104 << 808223784 - ((int)(1781222276u / (uint)counter) ^ -1450206790)) - -708448934);
          entry = KB89A51C.AE0693AA();
          stage = 30; continue;
        case 30:
          KB89A51C.L89DBB34(slot, entry);
          mix = (int)(1744860300u % (uint)~mix % 3516220309u) | 777217114;
          stage = 31; continue;
        case 31:
          slot = (short)(~(mix | (selector & 235579922) >>> (-953469286 & selector)) + 1851030749);
          mix = -1937377401 ^ mix;
          selector = (ushort)((781100347 << (-655518209 & selector)) - -1549207381);
          stage = 0; continue;
        case 32:
          selector = (ushort)(((int)((uint)(counter | counter) / (uint)~((uint)counter > 2258477227u ? 1 : 0) / selector) > 1118568706 ? 1 : 0) ^ 45734);
          entry = KB89A51C.HD0F6727(slot);
          if (((565085648 | mix + mix) & 764721959) % (counter + (counter | -1255280869) & selector << mix) <= -1892262656 - (int)((uint)counter % selector | 240445390u) * mix) { stage = 21; continue; }
          selector = (ushort)(((counter | 0) > -778957917 ? 1 : 0) + 31765);
          stage = 0; continue;
        case 33:
          selector = (ushort)((counter >>> counter) - -45734);
          stage = 34; continue;
        case 34:
          KB89A51C.H80E5739(entry.J12218AC());
          slot = AD004B06.D5A301AF();
          stage = 35; continue;
        case 35:
          entry = KB89A51C.HD0F6727(slot);
          if ((-1804425827 & counter) == 0) { stage = 2; continue; }
          selector = (ushort)((-2093608792 ^ (counter >> counter | counter) + 1043998464) + 1123296103);
          stage = 0; continue;
        case 36:
          selector = (ushort)(2092941220 / (int)(3232621981u % (uint)mix) + selector + 22423);
          stage = 37; continue;
        case 37:
          // The only normal exit of this method. It always registers the J12218AC() result of the
          // current entry first.
          KB89A51C.H80E5739(entry.J12218AC());
          return;
        default:
          selector = (ushort)(520555154 + -520536940 % (int)((uint)(selector - (selector + 1310512387)) % 4294967231u));
          // Unlike cases 9 and 19, the default case combines the masks with AND rather than OR.
          KB89A51C.H80E5739(new F29A8F0A.G430389D(lowMask & highMask));
          if ((uint)(-selector) % (uint)~(selector == 932834589 ? 1 : 0) > (selector & ~((uint)(selector ^ 195024650) % (uint)(selector > -760734545 ? 1 : 0)))) { stage = 3; continue; }
          mix = ((-603489353 == selector ? 1 : 0) >>> selector & 379148 % (1882960264 >> selector)) % ((-1240551382 ^ selector) + ((uint)(361371578 % selector) > 3712283895u ? 1 : 0));
          selector = (ushort)(selector + -9891);
          stage = 0; continue;
      }
    }
  }

  /// <summary>
  /// Same stage-machine layout, with a 7-way dispatch on the selector modulo 7. It exits either
  /// from case 4, when its test succeeds, or from case 10 after registering.
  /// </summary>
  private void N616BF05() {
    ushort seed = default;
    short selector = default;
    int shift = default;
    F29A8F0A.PEAA23A2 entry = default, nextEntry = default;
    ushort mask = default;
    short slot = default;
    int stage = 0;
    while (true) {
      switch (stage) {
        case 0:
          mask = 36791;
          // Worked example: 3306341257 / 36791 / 36791 = 2. The shift count 36791 / 21023 = 1
          // turns 1167194396 into 2334388792, which wraps to a negative int. The product is
          // nonzero, so the loop below runs.
          if ((int)(3306341257u / mask / mask) * (1167194396 << mask / (int)(773474479u / mask)) == 0) { stage = 7; continue; }
          do {
            mask = (ushort)(-897119327 ^ mask);
            // mask / mask is 1 for any nonzero mask. The shift count is taken mod 32.
            slot = (short)(65534 + (mask / mask << (int)(2766828073u / mask)));
            selector = (short)(mask | -635903687);
          } while ((selector >>> 19) + (mask << selector) == 0);
          selector = (short)((mask == mask ? 1 : 0) + 31926);
          stage = 1; continue;
        case 1:
          stage = ((uint)selector % 7u) switch {
            1 => 3, 2 => 4, 3 => 5, 4 => 6, 5 => 8, 6 => 10,
            _ => 12,
          };
          continue;
        case 2:
          entry = KB89A51C.HD0F6727(slot);
          shift = selector;
          if ((-401471822 ^ mask / 1016254940) >> shift > (int)((uint)(1395578804 & selector) / 4198470710u)) { stage = 9; continue; }
          // `shift` is used as a divisor here. When 1151443072 / shift is 0, this line throws
          // DivideByZeroException.
          seed = (ushort)(1570258976 / (1151443072 / shift));
          stage = 1; continue;
        case 3:
          // `nextEntry` holds the follow-on entry. Case 5 moves it into `entry`, which advances
          // one link at a time.
          nextEntry = entry.J12218AC();
          shift = -2094452961 * ((mask | 1866082222 & selector) < selector / shift - mask ? 1 : 0);
          selector = (short)(selector - 976874144 ^ -976891228);
          stage = 1; continue;
        case 4:
          selector = (short)(561950771 + (-561923806 - mask));
          // The slot for this path comes from AD004B06.I781F008(), not from D5A301AF() as in the
          // first method.
          slot = AD004B06.I781F008();
          shift = -442116951 >>> ~selector;
          // The second exit of this method. It returns without registering anything.
          if (~(selector % ~seed) == 0) { return; }
          mask = (ushort)(420173448 >>> (seed >> 1) - -95401601);
          if (shift + 0 == 0) { stage = 2; continue; }
          selector = (short)(13597 + ((uint)(mask & ((uint)selector > (uint)(1035537802 < seed ? 1 : 0) ? 1 : 0)) > 60u ? 1 : 0));
          stage = 1; continue;
        case 5:
          selector = (short)((951403815 | selector) - 951422976);
          entry = nextEntry;
          mask = (ushort)((int)(2000206470u / (uint)(selector >> (1787193898 & seed))) >> (int)(seed % 2030859839u & 958141699u / (uint)(selector ^ shift)));
          selector = (short)(188909441 ^ (shift ^ 1427241859) << seed);
          stage = 1; continue;
        case 6:
          selector = (short)((selector << mask ^ (-126 ^ -shift)) % 1637977243 + 442123083);
          // Stores the current entry under the slot. Case 7 then recomputes the slot, so each
          // store uses a fresh slot value.
          KB89A51C.L89DBB34(slot, entry);
          stage = 7; continue;
        case 7:
          shift = mask;
          slot = (short)((selector * (ushort)(-1124038008 - shift) | (seed ^ (shift > 931579394 ? 1 : 0)) + shift) ^ -242941950);
          seed = (ushort)((-mask >> 0) * 1060);
          selector = (short)(((1048959790 + shift + shift ^ -1148361173 * mask) >> ((int)(mask % 3215561761u) | (-947534824 < selector ? 1 : 0))) - 524457966);
          stage = 1; continue;
        case 8:
          selector = (short)(2147476799 ^ selector << 31);
          stage = 9; continue;
        case 9:
          entry = KB89A51C.HD0F6727(slot);
          // `mask` takes the seed, so mask - seed on the next line is always 0.
          mask = seed;
          if ((int)((uint)(-305699107 ^ seed * -902270687 >> 9) % (seed ^ (uint)selector % 624392985u - 3457963064u)) == ~selector) { stage = 0; continue; }
          selector = (short)(3380u + (uint)(mask - seed) % (uint)(selector | 1143815832));
          stage = 1; continue;
        case 10:
          selector = (short)(mask ^ -6849);
          // Registers the J12218AC() result of the current entry and leaves the method.
          KB89A51C.H80E5739(entry.J12218AC());
          return;
        default:
          selector = (short)((mask & 9) - 6849);
          stage = 2; continue;
      }
    }
  }

  /// <summary>
  /// Stage machine with a 27-way dispatch on a byte selector. It reads low and high bits through
  /// IBBB3532(), wraps them in BF3E65B1, D6292AA6 or E189C284, and registers or stores the results.
  /// </summary>
  private void BF92D026() {
    short slot = default;
    F29A8F0A.PEAA23A2 entry = default;
    int lowBits = default, highBits = default;
    byte flag = default;
    F29A8F0A.PEAA23A2 derived = default, wrapper = default, combined = default;
    byte selector = default;
    int stage = 0;
    while (true) {
      switch (stage) {
        case 0:
          // All selector updates below are truncated to a byte, so every dispatch value is in
          // 0..255 before the % 27.
          selector = 111;
          if ((804020954 | selector) < -1654295990 + selector) { stage = 26; continue; }
          selector = (byte)(selector >>> 21 | -2012342015);
          if ((int)(1057571351u % selector % (uint)~(selector - selector)) * ((int)(2325025934u / (uint)~(selector % selector)) >> (selector >>> selector ^ 1394264239)) != 0) { stage = 47; continue; }
          slot = (short)((selector << 28 >> selector * selector >> 19 >>> selector) - -65407);
          selector = (byte)(~selector * selector);
          if (-(1378601777 - selector | selector + 1035634446) <= (sbyte)selector << selector) { stage = 39; continue; }
          selector = (byte)(-623919270 + (623919167 ^ selector));
          stage = 1; continue;
        case 1:
          stage = (selector % 27u) switch {
            1 => 3, 2 => 5, 3 => 6, 4 => 8, 5 => 9, 6 => 10, 7 => 13, 8 => 15, 9 => 16,
            10 => 17, 11 => 18, 12 => 20, 13 => 21, 14 => 25, 15 => 29, 16 => 31, 17 => 33,
            18 => 36, 19 => 37, 20 => 40, 21 => 41, 22 => 43, 23 => 46, 24 => 48, 25 => 51, 26 => 52,
            _ => 53,
          };
          continue;
        case 2:
          entry = KB89A51C.HD0F6727(slot);
          do {
            selector = (byte)((-selector & -1251469110) << 23);
          } while (selector << selector != 0);
          selector = (byte)(-561080277 & selector & (int)(selector / 3341193103u));
          selector = (byte)(1668369131 + ((813891242 << selector % -959) + (int)(1812707113u % (uint)~(selector / ~(selector * selector)))));
          stage = 1; continue;
        case 3:
          selector = (byte)((3090480551u / selector & 159984240u | (uint)(selector & 1644262821) % 2661326902u + (uint)(selector > (selector ^ 1251988415) ? 1 : 0)) + 4286045964u);
          derived = entry.J12218AC();
          stage = 4; continue;
        case 4:
          selector = (byte)(-1265101789 >>> (selector | -1670773816));
          if ((773052974 | selector / selector) == 0) { stage = 28; continue; }
          selector = (byte)((6 >>> selector * -1389241669 % 1975411632) / (int)(~((uint)selector % (uint)selector) - selector));
          if ((uint)(974501800 ^ selector) / 20430258u * 0u != 0u) { stage = 50; continue; }
          selector = (byte)((42861 % (103703191 | selector) < -997872475 ? 1 : 0) - -164);
          stage = 1; continue;
        case 5:
          selector = (byte)((selector < (int)(selector % (uint)(selector << selector)) ? 1 : 0) << (int)(selector / 60u));
          do {
            F29A8F0A.PEAA23A2 origin = derived;
            // Both bit values are complements. `origin` is the entry last derived through
            // J12218AC() or D6292AA6.
            lowBits = ~KB89A51C.AE0693AA().IBBB3532();
            highBits = ~origin.IBBB3532();
            selector = (byte)(selector * (selector % ~selector & (selector ^ selector)) & (int)((uint)(629631262 ^ selector) / (uint)~selector));
          } while (selector > 64135 * selector);
          selector = (byte)(selector % (uint)~(selector << (1555769013 | selector) >> (43864744 & selector)) ^ 138u);
          stage = 1; continue;
        case 6:
          selector = (byte)(138 ^ selector << ((selector > 3304715717u ? 1 : 0) << (-291161046 >> selector)));
          stage = 7; continue;
        case 7:
          // Registers the AND of the complemented bits, which equals the complement of the OR of
          // the two raw IBBB3532() values.
          KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(lowBits & highBits));
          if ((short)(selector + selector) > selector + 981692957) { stage = 15; continue; }
          selector = (byte)(166 + -((1763392034 < selector ? 1 : 0) % 765526440));
          stage = 1; continue;
        case 8:
          selector = (byte)(4287882480u + 1176079541u / selector);
          lowBits = AD004B06.H789B4B9();
          selector = (byte)(-46602 >> selector);
          if (17288094 + selector == (-494109395 / selector % selector ^ (ushort)(selector - selector / -207103814))) { stage = 4; continue; }
          selector = (byte)(-112 ^ selector << (int)(2428448013u / selector) >> 24);
          stage = 1; continue;
        case 9:
          selector = (byte)(((int)(2845624332u % (uint)(selector > -1650846713 ? 1 : 0)) & (selector + selector >> 4) + selector) + 246);
          // Registers only the low bits loaded in case 8 or case 44, without combining them with
          // anything.
          KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(lowBits));
          if ((selector >> 28 ^ -1828521717 >>> -1918913363 % selector) + 57647 != 0) { stage = 12; continue; }
          selector = (byte)(-233339457 + (329894051 + selector) >>> selector);
          selector = (byte)(1487535782 - selector ^ 1487535505);
          stage = 1; continue;
        case 10:
          selector = (byte)(((-selector ^ selector) + selector / 287358851 * -360052724 << selector) + 250);
          stage = 11; continue;
        case 11:
          stage = 30; continue;
        case 12:
          if ((int)((uint)selector / (uint)selector) > 1069547479) { stage = 22; continue; }
          selector = (byte)(-361234580 ^ (selector ^ 385899933 / selector | -362663606));
          stage = 1; continue;
        case 13:
          selector = (byte)(2214592758u ^ 2214592512u % (uint)~(selector % 2055943710 >>> 10 >>> 24));
          flag = AD004B06.MC8B1930();
          stage = 14; continue;
        case 14:
          if ((sbyte)(selector + -508797032 / (-818766961 % selector)) == 0) { stage = 0; continue; }
          selector = (byte)(-1557449427 * selector);
          if (~(sbyte)(selector | selector & selector) == 0) { stage = 12; continue; }
          stage = 1; continue;
        case 15:
          slot = AD004B06.IA839A2A();
          selector = (byte)(selector & selector - 1277432470 % selector);
          selector = (byte)(-538995420 + (538995609 ^ selector));
          stage = 1; continue;
        case 16:
          selector = (byte)((selector & 1367028985) + -139);
          entry = KB89A51C.HD0F6727(slot);
          if ((uint)(selector | 891333655) < (uint)((uint)selector > (uint)selector ? 1 : 0)) { stage = 35; continue; }
          selector = (byte)(610071 + (((-962093546 < selector ? 1 : 0) >>> (int)((uint)selector / (uint)selector) | (int)(selector / 2811507972u) / -744378841) - 609953));
          stage = 1; continue;
        case 17:
          selector = (byte)(16 ^ selector >>> 3);
          KB89A51C.H80E5739(entry.J12218AC());
          selector = (byte)((selector >>> selector) - (selector + selector));
          if ((uint)(selector - 1201705533) <= (uint)((selector - (selector << selector)) / 10545 - -518321364)) { stage = 12; continue; }
          selector = (byte)(38 + (-910942317 == ((selector ^ selector - -466662863) < selector ? 1 : 0) ? 1 : 0));
          stage = 1; continue;
        case 18:
          selector = (byte)((ushort)(selector | -1330844026) ^ 61026);
          stage = 19; continue;
        case 19:
          flag = (byte)(flag - ((selector ^ (selector | ~(423207090u - selector))) - 3871760400u));
          selector = (byte)(selector + 1554630432);
          if ((uint)((byte)(selector | -928288365) >> selector | (selector > -1665252335 ? 1 : 0)) > (uint)(-835189845 % selector >> ((selector << selector) * selector >> (1881799350 >> selector)))) { stage = 15; continue; }
          stage = 1; continue;
        case 20: {
          // The flag is copied before the selector update. A nonzero copy reroutes the flow to
          // case 14.
          byte flagCopy = flag;
          selector += 18;
          if (flagCopy != 0) { stage = 14; continue; }
          if ((uint)(selector - 2007324823) > selector) { stage = 22; continue; }
          selector = (byte)((uint)(selector + -793157573 << selector & selector) / (uint)(-384816610 / selector));
          selector = (byte)(-120 * selector + 29695);
          stage = 1; continue;
        }
        case 21:
          selector = (byte)(~((uint)selector % (uint)selector) ^ (uint)(-(int)(1812088072u / selector) == -1492965097 ? 1 : 0) ^ 4294967049u);
          stage = 19; continue;
        case 22:
          flag = AD004B06.MC8B1930();
          stage = 23; continue;
        case 23: {
          selector = (byte)((int)(1258855959u / selector) / (int)~(557153981u / ~((uint)selector % (uint)selector) >> (selector >>> selector)));
          F29A8F0A.PEAA23A2 snapshot = KB89A51C.AE0693AA();
          lowBits = ~KB89A51C.AE0693AA().IBBB3532();
          highBits = ~snapshot.IBBB3532();
          stage = 24; continue;
        }
        case 24:
          // Registers the OR of the complemented bits, the complement of the AND of both raw
          // values.
          KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(lowBits | highBits));
          flag = (byte)(flag - (2768903072u + (selector - 2768903211u)));
          if ((ushort)((uint)(-223916503 + selector) / 1351988482u) == 0) { stage = 45; continue; }
          selector = (byte)(selector * 1926204895 - -914254362);
          stage = 1; continue;
        case 25:
          selector = (byte)((8212 & 260349824 - selector - (byte)~selector) - -140);
          stage = 26; continue;
        case 26: {
          byte flagValue = flag;
          selector += 106;
          if (flagValue != 0) { stage = 23; continue; }
          stage = 28; continue;
        }
        case 27:
        case 28:
          selector = (byte)(-(-(1720153748 * selector)));
          slot = (short)((1786527949 & (int)(selector / (uint)(-(128449448 ^ selector)))) - -65535);
          if (~(-1281703396 << (selector & 0)) == 0) { stage = 24; continue; }
          selector = (byte)(177 + (-291401979 & selector));
          stage = 1; continue;
        case 29:
          selector = (byte)(-selector * selector - -31385);
          stage = 30; continue;
        case 30:
          entry = KB89A51C.HD0F6727(slot);
          if (~(1563186182 & 2140602250 % selector) == 0) { stage = 27; continue; }
          selector = (byte)(short)(selector + 876144442);
          selector = (byte)(-93 + ((selector / selector | ~(616119219 + selector)) >>> 25));
          stage = 1; continue;
        case 31:
          selector = (byte)(114 + (-1618029037 & selector / (int)((uint)(selector << 27) / selector)));
          derived = entry.J12218AC();
          stage = 32; continue;
        case 32:
          selector = (byte)(selector + ((selector > selector ? 1 : 0) >>> 12) >>> (selector * -1289660870 << selector ^ 934616981));
          if (selector / ~(-543207507 % ~selector) != 0) { stage = 11; continue; }
          selector = (byte)((sbyte)selector * (ushort)(~selector + -1098870139));
          selector = (byte)(short)(68625594u / (uint)~selector);
          selector = (byte)(255115179 & -1692780246 + (selector >> selector ^ selector) ^ 185612722);
          stage = 1; continue;
        case 33:
          selector = (byte)((3508500118u ^ 1973055763u / (uint)~(selector / -819630563)) - 3508500118u);
          stage = 34; continue;
        case 34: {
          F29A8F0A.PEAA23A2 source = derived;
          highBits = ~KB89A51C.AE0693AA().IBBB3532();
          lowBits = ~source.IBBB3532();
          stage = 35; continue;
        }
        case 35: {
          selector = (byte)(1416 << (-250631161 >>> ((int)(selector % (uint)~selector) >>> selector)));
          if ((uint)(selector >>> 3) / (uint)~-(1513566392 % ~(selector << selector)) != 0u) { stage = 49; continue; }
          selector = (byte)((selector >> (selector >> selector)) * (int)((uint)(1251453364 >>> selector) % (uint)~selector));
          // The wrapper holds the OR of the complemented bits. The raw, uncomplemented values are
          // then read back from the wrapper and the current AE0693AA() entry.
          wrapper = new F29A8F0A.BF3E65B1(highBits | lowBits);
          if (-366477768 >>> (selector > 4157u ? 1 : 0) >> (selector << (1845688712u > selector ? 1 : 0) & -1340789989) > (selector | -4760169) + (selector >>> selector)) { stage = 39; continue; }
          selector = (byte)(selector / 1067141769 - (ushort)(sbyte)selector % 153808302);
          F29A8F0A.PEAA23A2 target = wrapper;
          lowBits = KB89A51C.AE0693AA().IBBB3532();
          highBits = target.IBBB3532();
          selector = (byte)((-1759727570 >> selector) + selector);
          if (-((int)(selector - selector % 1294455091u) & selector << selector) != 0) { stage = 42; continue; }
          selector = (byte)(selector * -2111396804);
          if ((int)((1606353024u % selector & 732293893u) + (uint)(1077056689 < selector | selector < 1159892657u ? 1 : 0)) > (selector | 888616659)) { stage = 28; continue; }
          selector = (byte)((uint)~(selector - selector) < (uint)(-1883413998 % selector) ? 1 : 0);
          selector = (byte)((selector >>> 23 & -1061909459) >>> -1263945044 / ~-selector << ((2075038480 | selector) & selector) ^ 153);
          stage = 1; continue;
        }
        case 36:
          selector = (byte)(selector - 1992171038 + 1992170885);
          // Adds the two raw values instead of combining them bitwise. The int sum wraps on
          // overflow.
          combined = new F29A8F0A.BF3E65B1(lowBits + highBits);
          if (-1269686722 * selector == (selector >>> (int)(selector % 3120716853u) + selector) - ((3836538148u > (uint)(selector + 1645418559) ? 1 : 0) << ((uint)(-66344785 >> selector) < selector ? 1 : 0))) { stage = 2; continue; }
          selector = (byte)((int)(3037527448u % (uint)~(selector * selector + selector)) + (selector & selector) + 1257439867);
          stage = 1; continue;
        case 37:
          selector = (byte)(-1335947819 + ((selector >>> selector) - 1309109306 / (-1274997844 % selector) | 1335914505));
          stage = 38; continue;
        case 38:
          slot = AD004B06.IA839A2A();
          stage = 39; continue;
        case 39:
          if (selector > (uint)(selector - -1530948818)) { stage = 50; continue; }
          selector = (byte)(-(selector / ~selector));
          selector = (byte)(-1079768795 ^ (selector | -1079768783) >>> 0);
          stage = 1; continue;
        case 40:
          selector >>>= selector;
          // The entry becomes the summed wrapper, so a later case 42 stores that wrapper under the
          // slot.
          entry = combined;
          if ((146 >> (int)((uint)(1880461110 & selector) % (uint)~selector) & selector) != 0) { stage = 34; continue; }
          selector = (byte)((uint)(-(-1473626876 < selector ? 1 : 0)) / 3582213635u - 4294967114u);
          stage = 1; continue;
        case 41:
          selector = (byte)(selector > (uint)(selector % -803821678) ? 1 : 0);
          stage = 42; continue;
        case 42:
          KB89A51C.L89DBB34(slot, entry);
          if ((uint)((selector >> 11) * (ushort)(selector >> 14)) / (uint)(-928972255 + selector) != 0u) { stage = 12; continue; }
          selector = (byte)(selector % ~selector * 13 % (1969126167 - selector << 24) - -184);
          stage = 1; continue;
        case 43:
          selector = (byte)((uint)(selector & 1990090558 | 1269082641 & selector >> 24) % (uint)(-selector < -(selector / selector) ? 1 : 0));
          stage = 44; continue;
        case 44:
          lowBits = AD004B06.H789B4B9();
          stage = 45; continue;
        case 45:
          if (selector > ~(selector % ~(selector % (uint)~selector | selector))) { stage = 0; continue; }
          selector = (byte)(selector << selector + -199407069 << (-1028704587 | -387399852 >>> selector));
          selector = (byte)((sbyte)(-1977606604 << (int)(selector / 360704u)) - -25);
          stage = 1; continue;
        case 46:
          selector = (byte)(-1311219658 + (selector ^ 1311219591));
          // The low bits pass through I6BBFA37 before they are wrapped as a D6292AA6.
          derived = new F29A8F0A.D6292AA6(I6BBFA37(lowBits));
          stage = 47; continue;
        case 47:
          selector = (byte)(selector * -1982968459);
          if ((uint)(703099805 >> selector + (selector & selector) < selector - selector ? 1 : 0) < (uint)(selector ^ selector / -477876702 * selector)) { stage = 44; continue; }
          selector = (byte)(selector / ~selector);
          if ((uint)(-1248482136 ^ (-1145867260 == selector ? 1 : 0) >> (-157210434 | selector)) % (uint)~selector == 0u) { stage = 32; continue; }
          selector = (byte)(~selector / ~-(selector >>> 6));
          selector = (byte)(3119447611u / selector - 3119447560u);
          stage = 1; continue;
        case 48:
          selector = (byte)(-712013985 & 389112322 >> (selector << selector) ^ 352387587);
          entry = derived;
          stage = 49; continue;
        case 49:
          // The E189C284 wrapper receives the entry's O49ED917() value together with this
          // instance.
          wrapper = new F29A8F0A.E189C284(entry.O49ED917(), this);
          if ((uint)((int)(1578375053u % selector) - 746592154 % selector) / (uint)~(172711270 < selector ? 1 : 0) != 0u) { stage = 38; continue; }
          stage = 50; continue;
        case 50:
          if ((-98711886 & selector) != 0) { stage = 7; continue; }
          selector = (byte)(-259389115 + (259389141 ^ selector));
          stage = 1; continue;
        case 51: {
          selector = (byte)(-194474295 + (selector + 194474271));
          F29A8F0A.PEAA23A2 receiver = wrapper;
          entry = KB89A51C.AE0693AA();
          // Hands the current registry entry to the wrapper through HCA004A9. Which wrapper
          // receives it depends on the most recent case 35 or 49.
          receiver.HCA004A9(entry);
          if (selector - selector << selector != 0) { stage = 26; continue; }
          selector = (byte)(selector + 37036938 - 37036778);
          stage = 1; continue;
        }
        case 52:
          selector = (byte)(1u ^ (uint)(selector * (selector >>> 13)) / 1186377156u << (int)(selector / (uint)(selector * -1657819468)));
          // Returns without any final registration. Everything this method keeps was registered or
          // stored by the earlier cases.
          return;
        default:
          selector = (byte)(((-674521024 & selector) % 471651621 >>> (1 << -1626383812 * selector % 1428618907)) + 254);
          stage = 2; continue;
      }
    }
  }
}
