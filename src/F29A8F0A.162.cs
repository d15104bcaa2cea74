public partial class F29A8F0A
{
    /// <summary>
    /// H9109B12 runs as a state machine. The switch at label_00 maps state % 33 to a labelled
    /// block; case 0 instead continues with the code right after the switch. Most blocks recompute
    /// state with wrapping arithmetic and jump back. Along the way the method reads values through
    /// KB89A51C.AE0693AA, KB89A51C.HD0F6727 and AD004B06, combines IBBB3532 results bitwise or by
    /// addition, and passes new BF3E65B1 or LFA9FE92 objects, or J12218AC results, to
    /// KB89A51C.H80E5739. It returns only after the call at label_60.
    /// </summary>
    private void H9109B12() {
      PEAA23A2 operand = default (PEAA23A2);
      ushort aux = 0;
      object first = null;
      int mix = 0;
      uint key = 0;
      object second = null;
      int left = 0;
      byte salt = 0, tag = 0;
      int right = 0;
      short index = 0;
      byte counter = 0;
      PEAA23A2 tagged = default (PEAA23A2), combined = default (PEAA23A2), loadedCopy = default (PEAA23A2), loaded = default (PEAA23A2);
      ushort state = 0;
      // With state 0 both sides evaluate to 0, so the negated test is false on entry. Control
      // skips label_04 and reaches the switch, where case 0 falls to the AE0693AA call below it.
      if (!((uint) (53411367 & state) % 1194113427u == (uint) (-172383469 > state - state + 2143147967 ? 1 : 0))) goto label_04;
      // state is a ushort, so state % 33 is 0..32. Case 0 breaks out of the switch, and the other
      // 32 values each jump to their own label.
      label_00:
      switch (state % 33u)
      {
        case 0:
        break;
        case 1:
        goto label_01;
        case 2:
        goto label_03;
        case 3:
        goto label_05;
        case 4:
        goto label_07;
        case 5:
        goto label_10;
        case 6:
        goto label_11;
        case 7:
        goto label_12;
        case 8:
        goto label_15;
        case 9:
        goto label_16;
        case 10:
        goto label_17;
        case 11:
        goto label_19;
        case 12:
        goto label_21;
        case 13:
        goto label_23;
        case 14:
        goto label_25;
        case 15:
        goto label_26;
        case 16:
        goto label_29;
        case 17:
        goto label_33;
        case 18:
        goto label_34;
        case 19:
        goto label_35;
        case 20:
        goto label_37;
        case 21:
        goto label_38;
        case 22:
        goto label_40;
        case 23:
        goto label_42;
        case 24:
        goto label_44;
        case 25:
        goto label_46;
        case 26:
        goto label_48;
        case 27:
        goto label_49;
        case 28:
        goto label_51;
        case 29:
        goto label_53;
        case 30:
        goto label_54;
        case 31:
        goto label_58;
        case 32:
        goto label_59;
      }
      operand = KB89A51C.AE0693AA();
      if ((1233735433 ^ (~state > -540951889 ? 1 : 0) << 31) == (-1348207697 + state + 261825165 > state ? 1 : 0) % -409788138) goto label_32;
      // From the entry state 0, the inner terms collapse to -1, so this evaluates to 1663118256 -
      // 1663064498 = 53758. Since 53758 % 33 is 1, the next dispatch goes to label_01.
      state = (ushort)(1663118256 + 1663064498 / ~(-870637244 % ~((int) (state / (uint) ~state) > state >>> 29 ? 1 : 0)));
      goto label_00;
      label_01:
      state = (ushort)(-2086928586 * state - -266187372);
      label_02:
      first = KB89A51C.AE0693AA().O49ED917();
      // The byte cast limits key to 0..255 until it is reassigned.
      key = (byte)((1261962687 + state & state) % -557923553);
      // Any uint % 1u is 0, so state is always 64946. Since 64946 % 33 is 2, this sends control to
      // label_03.
      state = (ushort)(key / ~key % 1u ^ 64946u);
      goto label_00;
      label_03:
      state = (ushort)(-669008932 + ((-222941939 << (int) key) + 891950871));
      second = operand.O49ED917();
      aux = (ushort)(-1446312455 ^ state >> state + 56);
      left = ~-state - -1;
      label_04:
      if (first != second) goto label_06;
      left = (int) (state / (uint) ~(byte) key) ^ -1146485117;
      if ((-1247615838 & aux) == 0) goto label_27;
      state = (ushort)(4294932840u ^ ~((uint) (((int) key >> 13) % 956625332) % (uint) ~state));
      goto label_00;
      label_05:
      state = (ushort)((int) ((uint) (state << state) / (uint) (564777881 | state) % state) >> 4);
      goto label_09;
      label_06:
      mix = state + aux & (17052805 & state);
      if ((byte) state / -(aux >>> mix) != 0) goto label_28;
      state = (ushort)(4294949549u ^ 4294967184u / (aux / (uint) (state + aux)));
      goto label_00;
      label_07:
      state = (ushort)(1530 + ~(aux % (state ^ (-223609286 > mix ? 1 : 0))));
      // A null first falls through to label_08, which recomputes left before salt is set; a
      // non-null first skips that step.
      if (first != null) goto label_09;
      label_08:
      left = 959321117 + (~~aux / ~state >> (int) key);
      label_09:
      salt = (byte)(2057769031 + (int) key / aux % (-1582234741 & aux) % -2052504300);
      state = (ushort)(47492 + state);
      goto label_00;
      label_10:
      state = (ushort)(10368 ^ (state & -702927189 | -(3450900623u == key ? 1 : 0)));
      KB89A51C.H80E5739(new BF3E65B1(left));
      if (675035045 % salt >>> 20 != 0) goto label_60;
      state = (ushort)(2418202000u / (uint) (aux % (int) ~key + (int) ~key) - 4294913104u);
      goto label_00;
      label_11:
      state = (ushort)(71 ^ salt);
      // The byte read here is wrapped in an LFA9FE92 and handed to H80E5739 at once. label_27
      // reads a tag the same way, but label_30 wraps it later.
      tag = AD004B06.L4353F8E();
      KB89A51C.H80E5739(new LFA9FE92(tag));
      if ((uint) (salt / (salt + -349838324 >> ((152046506 ^ salt) << state * -542121159))) <= (uint) (key - (uint) (state * salt) / 2335088279u < (uint) (1571775150 * state) % salt / (uint) ~((int) key >> 14 & -896936519) ? 1 : 0)) goto label_13;
      aux = (ushort)(~-(int) (salt / 1370803869u) + (int) (387382959u * key));
      state = (ushort)(25747 + (-2042988792 & state >> -1014970337 + (int) key ^ (int) (aux / (uint) (1 / (int) ~key))));
      goto label_00;
      label_12:
      state = (ushort)((0 << (int) ((uint) ((int) key / (int) ~key) % 2031390879u) == (state * 981774088 < (-1618794583 | salt) ? 1 : 0) >> state ? 1 : 0) - 1);
      goto label_31;
      label_13:
      counter = AD004B06.L4353F8E();
      label_14:
      if (state << 0 != 0) goto label_20;
      aux = (ushort)~((121589513u & key) / aux & state);
      if ((salt & salt % 3398634521u & 3860544316u) == 0u) goto label_52;
      state = (ushort)(salt % -1 - -903522413 % (867184666 ^ salt) - 36295399);
      goto label_00;
      // aux | 1 is odd, so XOR with 65535 gives the even value 65535 - (aux | 1). For example, aux
      // 4 gives 65530.
      label_15:
      state = (ushort)((aux | 1) ^ 65535);
      // peeked keeps the first AE0693AA result, and left comes from the second call. Because ~a |
      // ~b equals ~(a & b), the BF3E65B1 pushed below carries the complement of the AND of the two
      // IBBB3532 values.
      PEAA23A2 peeked = KB89A51C.AE0693AA();
      left = ~KB89A51C.AE0693AA().IBBB3532();
      right = ~peeked.IBBB3532();
      KB89A51C.H80E5739(new BF3E65B1(left | right));
      salt = (byte)(-89067091 >>> state >>> ~(1158695838 < (int) (key ^ aux) ? 1 : 0));
      state = (ushort)(37563u + (key << 3));
      goto label_00;
      label_16:
      state = (ushort)(-476962656 ^ (int) (aux * (key + 2115247017u) | 1342863495u) + (salt ^ 99820488));
      index = AD004B06.FA8BB421();
      // The sbyte cast sign-extends, so a negative product ends up in key as a large uint.
      key = (uint) ((sbyte) (-2144547271 ^ state + -257460331) * (168978697 % aux & salt));
      state = (ushort) (~(363327664 << aux) % ((-283925978 ^ aux) >>> aux | (int) (key * 3934507158u * 76930833u)) ^ -27302);
      goto label_00;
      label_17:
      state = (ushort)(aux / key - 4164752348u % ~((uint) (aux >>> state) / 4196945153u) ^ 130214948u);
      label_18:
      operand = KB89A51C.HD0F6727(index);
      KB89A51C.H80E5739(operand.J12218AC());
      state = (ushort)(aux - 236);
      if (-(((3098006328u > aux ? 1 : 0) | 2133226394) << 0) == 0) goto label_14;
      state = (ushort)((-2010603621 ^ -(int) key) + 2010647107);
      goto label_00;
      label_19:
      state = (ushort)(state - 1109084856 - -1109106617);
      label_20:
      counter = (byte) (counter - (1u ^ (uint) ((state & salt * (state ^ 968857243)) == 1577705354 ? 1 : 0)));
      // & binds tighter than ^, so 0 & ~(...) is 0 and mix is always -742906463 after this line.
      mix = -742906463 ^ 0 & ~(aux * state);
      if (mix << -1331071614 + mix > (1186004623 ^ -1989297823 << (int) ((uint) state / (uint) aux % aux))) goto label_45;
      state = (ushort)((salt / 67995660u >> salt) + 5688u);
      goto label_00;
      label_21:
      state = (ushort)(aux % (uint) (aux + key < 2895654697u ? 1 : 0) - 4294901997u);
      label_22:
      byte pending = counter;
      // Under wrapping arithmetic, aux -= 64006 adds 1530 mod 65536 and key -= 4294967212u adds 84
      // mod 2^32. salt and state are flipped by fixed masks on each pass.
      salt ^= 70;
      aux -= 64006;
      state ^= 65299;
      key -= 4294967212u;
      // pending copies counter before the test. A nonzero count resumes at label_14; only at zero
      // does mix choose between label_13 and the dispatcher.
      if (pending != 0) goto label_14;
      if (mix == 0) goto label_13;
      state = (ushort)(40966u ^ (uint) ((int) (aux % (uint) (-903258100 >> aux)) / 126286103) / ~((uint) mix / 4131147042u ^ 3316202025u));
      goto label_00;
      label_23:
      state = (ushort)((byte) (-2046623816 >>> salt) + -255);
      // popped is the first AE0693AA result and supplies left; the second call supplies right.
      // Both are complemented, which lets label_25 form ~(a & b) from them.
      PEAA23A2 popped = KB89A51C.AE0693AA();
      right = ~KB89A51C.AE0693AA().IBBB3532();
      left = ~popped.IBBB3532();
      aux = (ushort)(337836327 * salt);
      label_24:
      key = (uint) (-1726620796 / salt | salt) % (uint) (34299143 + mix);
      salt = (byte) ((uint) (1572168870 - aux >> (int) key) / (uint) ~state);
      if ((byte) (2251872779u | key) == 0) goto label_43;
      state = (ushort)(-1809098958 >>> (1656379538 | state) >>> 9 >> (mix | (mix / 2014758835 > -594916037 ? 1 : 0)) ^ 46339);
      goto label_00;
      label_25:
      state = (ushort)(38914 >> mix + (aux ^ 1293552138) * (int) key);
      // By De Morgan, right | left is the complement of the AND of the two IBBB3532 values read at
      // label_23, as long as neither has been reassigned since.
      combined = new BF3E65B1(right | left);
      // salt takes the inverted low byte of aux.
      salt = (byte) ~aux;
      if ((uint) (2033466512 | salt) < 417717300u * key) goto label_13;
      state = (ushort)(-921445476 * mix - -1067865350);
      goto label_00;
      label_26:
      state = (ushort)(~((-105048301 ^ aux) << 21) + -(int) (key | 1278162581u) - -1160740576);
      label_27:
      tag = AD004B06.L4353F8E();
      label_28:
      aux = (ushort)(546 | state);
      if (20357482 / (int) (key % salt) == 0) goto label_50;
      // The ushort cast confines key to 0..65535 here.
      key = (ushort)((uint) (state ^ mix) % ~(1201885496u / (uint) (-(int) key)));
      if (mix / -2010082427 / (int) (4120734761u % (uint) mix) + (649998475 >>> (int) key) == 0) goto label_41;
      salt = (byte) (-(salt / mix % (int) key << aux));
      state = (ushort)(key - 4294964241u);
      goto label_00;
      label_29:
      state = (ushort)(state % (uint) (sbyte) mix > (uint) (-(mix >>> (int) (key % 3609635766u))) ? 1 : 0);
      label_30:
      tagged = new LFA9FE92(tag);
      label_31:
      label_32:
      key = (3752500776u ^ key) * ((uint) (sbyte) key % (uint) (-913121516 | state)) - 4180953786u;
      // aux & 0u is 0, so key leaves this block as 0 whatever the previous line computed.
      key = aux & 0u;
      // salt >> 4 is 0..15 and the low four bits of -793063270 are 1010, so state becomes 42115 +
      // (10 | salt >> 4), in the range 42125..42130. With salt below 16 it is 42125, and 42125 %
      // 33 is 17, which dispatches to label_33.
      state = (ushort)((salt >> 4 | -793063270) + 793105395);
      goto label_00;
      label_33:
      state = (ushort)((uint) ((uint) (-1096187387 * state) > (uint) (521655814 ^ aux) ? 1 : 0) & (uint) ((aux + state) / 1848038925) % (uint) ~(2076117909 * salt));
      // source takes tagged, and right takes the value behind combined. label_34 then pushes their
      // int sum, which wraps on overflow, as a BF3E65B1.
      PEAA23A2 source = tagged;
      right = combined.IBBB3532();
      left = source.IBBB3532();
      salt = (byte)(salt / 1991729556);
      state = (ushort)((~(-292071036 >>> state ^ aux) | (mix & 705041086) + -2028302302) - -1720020947);
      goto label_00;
      label_34:
      state = (ushort)((-33301 >> 1597494705 + (int) key) * aux + 546);
      KB89A51C.H80E5739(new BF3E65B1(right + left));
      if (salt / (uint) (aux >> aux << 15) < (uint) ((int) key % -1003888872 / aux) % (key | 554964153u)) goto label_57;
      state = (ushort)(salt % ~key - 4294958202u);
      goto label_00;
      label_35:
      state = (ushort)(742906463 + (mix << salt) % (1339994462 + (mix % -2111428041 ^ mix)));
      label_36:
      index = AD004B06.FA8BB421();
      // HD0F6727 receives the index just read from FA8BB421. label_37 then passes operand's
      // J12218AC result to H80E5739.
      operand = KB89A51C.HD0F6727(index);
      key = (uint)(1771689393 + state);
      // -~~x equals -x, so this test holds only when mix * mix wraps to 0. That happens, for
      // example, when mix is 0 or any multiple of 65536.
      if (-~~(mix * mix) == 0) goto label_39;
      state = (ushort)(((uint) (mix >> 26) % 341752445u << (mix | (int) key)) - 2217704263u);
      goto label_00;
      label_37:
      state = (ushort)(2453932616u ^ ~(key | 741487622u));
      KB89A51C.H80E5739(operand.J12218AC());
      key = (uint)(salt + 56883u);
      state = (ushort)(36896 ^ ~-(int) key >>> (int) (1585643936u % (uint) ~aux));
      goto label_00;
      label_38:
      state = (ushort)(53811u ^ key & 1147130875u);
      label_39:
      right = AD004B06.B60820A5();
      if (~(-1937708381 >> aux << aux) < (aux >>> (aux >> salt) & 1731847318 | 591014177 ^ salt ^ 0)) goto label_02;
      state = (ushort)(~((uint) (mix % ~salt) / 1745031297u) ^ 4294909424u);
      goto label_00;
      label_40:
      state = (ushort)((-2113781756 - mix) / -466876516 << aux ^ 8);
      label_41:
      KB89A51C.H80E5739(new BF3E65B1(right));
      // key keeps only a sign-extended low byte, so its value is 0..127 or 4294967168..4294967295.
      key = (uint) (sbyte) (key >> (int) (key / ~(state / 1203574327u)));
      if ((111356437 >>> mix * 1010724008) - 112 == 0) goto label_56;
      state = (ushort)(2087256548u + (2207761440u | key));
      goto label_00;
      label_42:
      state = (ushort)(3154113400u + 1140853896u % (uint) (-(int) key >> 1) % (uint) ~(state % ~salt > 915514126 ? 1 : 0));
      label_43:
      index = AD004B06.FA8BB421();
      salt = (byte) (aux % (key % (uint) ~state ^ 2042133254u) | state);
      // state becomes 51999 if it was 0 and 51998 otherwise. 51999 % 33 is 24, leading to
      // label_44, which loads operand from index. 51998 % 33 is 23, leading to label_42, which
      // reads index again.
      state = (ushort)(51999 ^ (state > 0 ? 1 : 0));
      goto label_00;
      label_44:
      state = (ushort)(key >> ~(470679074 % (int) (1646024116u & key)));
      operand = KB89A51C.HD0F6727(index);
      label_45:
      key = aux / 3996102534u + 712877290u >> ((int) (1u % (uint) ~state) ^ aux);
      if (key * salt == 0u) goto label_14;
      state = (ushort)((uint) ((state << salt) % mix << (salt > 67642378u ? 1 : 0)) / (uint) ~((aux > key ? 1 : 0) / -308144465) ^ 14611u);
      goto label_00;
      label_46:
      state = (ushort)(-108450382 / state & mix >>> 0 % (mix * salt) ^ -742907648);
      // loadedCopy keeps this J12218AC result for label_48.
      loadedCopy = operand.J12218AC();
      label_47:
      if (-(mix ^ (int) key | -31671893) <= state * salt + ((int) key * (1411473424 - state) & salt)) goto label_22;
      if ((uint) (aux * salt - -91) > key) goto label_55;
      aux = (ushort)(state - (-1 - state << (int) (salt / 2861063968u)));
      if ((int) (key - salt) >> 4 >> 1 == 0) goto label_56;
      state = (ushort)((uint) (-(aux - ((int) key >> 10))) % (uint) (aux + 362 > aux ? 1 : 0) - 4294907870u);
      goto label_00;
      label_48:
      state = (ushort)(-((int) key >> (int) key));
      // copy supplies left and the fresh AE0693AA call supplies right. Both are complemented, so
      // the right | left pushed at label_49 is ~(a & b).
      PEAA23A2 copy = loadedCopy;
      right = ~KB89A51C.AE0693AA().IBBB3532();
      left = ~copy.IBBB3532();
      salt = (byte)(-(-1608962256 % (state + -2028379638)));
      if ((uint) (state - 620355809) < (uint) (1564327465 >>> (int) key % (int) ~(931822014u % aux))) goto label_36;
      state = (ushort)(46095u ^ (uint) (~-(aux << 31) / ~-state) / (uint) ((int) key ^ 110366743 - (680309307 << aux)));
      goto label_00;
      label_49:
      state = (ushort)((1652565659 - state * -1245808066 << (25244 << salt >> (int) ((key & state) / 3909822757u))) - -832346887);
      KB89A51C.H80E5739(new BF3E65B1(right | left));
      // ~~x equals x, so state is left as 0 or 1.
      state = (ushort)~~(state < 367204750 ? 1 : 0);
      if ((state >> 18) * (salt >>> 8) != 0) goto label_08;
      label_50:
      index = (short)(73219 + (-7893 ^ salt));
      operand = KB89A51C.HD0F6727(index);
      mix = 1514210927 - salt;
      if ((~(-1912217210 & state) ^ -1333723252 >>> -mix) == 0) goto label_47;
      state = (ushort)(61243u ^ key >> (int) key << ((ushort)mix + 40472 >>> mix / state));
      goto label_00;
      label_51:
      state = (ushort)((ushort)(766737416 * salt % salt) % -207006331 ^ 97);
      label_52:
      KB89A51C.H80E5739(operand.J12218AC());
      aux = (ushort)((uint) (-(739818678 - mix | (int) (salt / 4055453222u))) % 2418708527u);
      if ((uint) (mix >> (state & aux)) / 3090000828u / (uint) (-mix | ~(1622357924 == aux ? 1 : 0)) != 0u) goto label_30;
      state = (ushort)(1014651399 + salt ^ 1014641628);
      goto label_00;
      label_53:
      state = (ushort)(key - 89109660u);
      index = AD004B06.FA8BB421();
      mix = (int) key;
      if ((-1491170030 & salt) % (-1642263532 >> state) == 0) goto label_18;
      state = (ushort)(-67755484 ^ ~(-1229376502 & mix));
      goto label_00;
      label_54:
      state = (ushort)((ushort) mix - 46236);
      label_55:
      operand = KB89A51C.HD0F6727(index);
      salt = (byte)(salt & 1151419819);
      // loaded holds the J12218AC result that label_58 reads back through saved.
      loaded = operand.J12218AC();
      label_56:
      label_57:
      key = (uint) (mix >>> -986698210 + (state < (839295797 | aux) ? 1 : 0));
      if (!((3943128250u < (2008058662u & (uint) aux % (uint) aux) ? 1 : 0) < salt)) goto label_24;
      state = (ushort)(602 ^ (aux & -1246035296) + (aux & 4152));
      goto label_00;
      label_58:
      state = (ushort)(aux << (-1752363757 >> state) ^ 149321);
      // saved supplies right and the fresh AE0693AA call supplies left. Both are complemented, so
      // left | right at label_60 is ~(a & b) if neither changes before that point.
      PEAA23A2 saved = loaded;
      left = ~KB89A51C.AE0693AA().IBBB3532();
      right = ~saved.IBBB3532();
      aux = (ushort)(3988454944u / aux);
      if ((mix < 13 ? 1 : 0) / (sbyte) (-1464273610 >> (int) key) == aux + (-2053652059 + aux)) goto label_06;
      state = (ushort)(11586 ^ (salt & aux) - (int) key);
      goto label_00;
      label_59:
      state = (ushort)(((-1797414192 & state - aux) << -1264834507 % salt) + -1073741823);
      // The method's only exit: after this H80E5739 call it returns.
      label_60:
      KB89A51C.H80E5739(new BF3E65B1(left | right));
    }
    /// <summary>
    /// PF8E731D runs a smaller dispatcher keyed on (uint)state % 7. It reads a tag through
    /// AD004B06.GE12518A and wraps it as tagged (an LFA9FE92). It adds tagged's IBBB3532 value to
    /// one from AE0693AA and pushes the sum as a BF3E65B1. index comes from AD004B06.J72AFA1E and
    /// feeds HD0F6727. Case 6 leaves the loop and pushes loaded.J12218AC() as the last step.
    /// </summary>
    private void PF8E731D() {
      byte tag = 0;
      int left = 0;
      byte shift = 0;
      int right = 0, mix = 0;
      short index = 0;
      PEAA23A2 loaded = default (PEAA23A2), tagged = default (PEAA23A2);
      int state = 1;
      // 1 % 1963975063 is 1 and anything % 1 is 0, so state becomes 235203094. That equals 7 ×
      // 33600442, so the first dispatch is case 0.
      state = -(int) ((uint) (1530758056 ^ state) % ((uint) state % 1963975063u)) ^ 235203094;
      while (true)
      {
        // The uint cast keeps the remainder in 0..6 even when state is negative.
        switch ((uint) state % 7u)
        {
          case 0:
          break;
          case 1:
          goto label_02;
          case 2:
          goto label_03;
          case 3:
          goto label_05;
          case 4:
          goto label_06;
          case 5:
          goto label_07;
          case 6:
          goto label_09;
        }
        state = state * 573782409 - 656550853;
        label_00:
        tag = AD004B06.GE12518A();
        label_01:
        if ((621277592 & state) < -1969896925 % state / (ushort) (-state)) goto label_08;
        // ~state is 0 only when state is -1.
        if (~state == 0) goto label_04;
        continue;
        label_02:
        tagged = new LFA9FE92(tag);
        // -1163097684 is even, so shifting it left by 7 leaves the low eight bits zero, and
        // negation keeps them zero. shift is therefore always 0 here.
        shift = (byte) (-(((state < state ? 1 : 0) | -1163097684) << 7));
        mix = ((int) ((uint) state % 3197533995u) & state - -1104786904) - (shift - (shift + -1283379543 << (shift & -1724652248)));
        // 0 or 1 divided by 3029007786u is 0, so state is always -1492224974. As a uint that is
        // 2802742322, which leaves remainder 2 and dispatches to label_03.
        state = (int) ((uint) (shift == (-190263910 & mix) ? 1 : 0) / 3029007786u) + -1492224974;
        continue;
        label_03:
        state = shift + -118507294 >>> (mix & -2078280050) ^ 4078575;
        label_04:
        PEAA23A2 source = tagged;
        // Unlike the other methods, these two values are not complemented; label_05 pushes their
        // plain sum.
        left = KB89A51C.AE0693AA().IBBB3532();
        right = source.IBBB3532();
        state = ~(state / ~shift ^ -709708662) >>> (287308179 > (mix | -274850784) ? 1 : 0) + 137;
        // state / -721039732 lies in -2..2, so the byte cast leaves 0, 1, 2, 254 or 255 before
        // 509456760 is subtracted.
        state = (byte) (state / -721039732) - 509456760;
        continue;
        label_05:
        state = (mix & -1992577237) - -2134130307;
        KB89A51C.H80E5739(new BF3E65B1(left + right));
        shift = (byte) (state + -18432);
        continue;
        label_06:
        index = AD004B06.J72AFA1E();
        shift = (byte) ((4294907603u ^ (uint) state % (uint) mix) % 30507u);
        if ((-1632505075 << 1066522240 % mix) + (int) (shift / 3593260021u) == 0) goto label_01;
        state = (mix | (int) ((uint) ~(mix / 733843862) % (uint) (1203223743u > shift ? 1 : 0))) - -396416739;
        continue;
        label_07:
        state = -3501229 ^ -1439306970 % (int) (shift % 107684292u);
        label_08:
        loaded = KB89A51C.HD0F6727(index);
        shift = (byte) (287005332 >> shift >>> shift);
        // The lowest set bit of -1215376382 is bit 1. The shifted value's low 16 bits are
        // therefore zero, and the branch to label_00 is taken, when mix & 31 is 15 or more.
        if ((short) (-1215376382 << mix) == 0) goto label_00;
        state = (1722100738 % shift ^ -760552777 & state) + -1184513683;
      }
      // label_09 is reached only through case 6 and is the method's only way out.
      label_09:
      state = shift * -(state << (-1405631723 ^ state)) - 1446810451;
      KB89A51C.H80E5739(loaded.J12218AC());
    }
    /// <summary>
    /// O8A3D236 follows the same pattern with a byte state and six cases. It works on long values
    /// from I70C8989 and wraps results in G430389D. From the two AE0693AA results it builds
    /// combined as ~(a &amp; b). It then combines combined's value with a fresh one and pushes the
    /// result. Case 5 pushes loaded.J12218AC(), loaded coming from HD0F6727(index), and returns.
    /// </summary>
    private void O8A3D236() {
      long left = 0, right = 0;
      uint key = 0;
      short index = 0;
      PEAA23A2 loaded = default (PEAA23A2), combined = default (PEAA23A2);
      byte state = 1;
      state ^= 1;
      while (true)
      {
        switch (state % 6u)
        {
          case 0:
          break;
          case 1:
          goto label_00;
          case 2:
          goto label_03;
          case 3:
          goto label_05;
          case 4:
          goto label_07;
          case 5:
          goto label_08;
        }
        // - binds before ^, so with state 0 this is 5387204 ^ 5387205 = 1.
        state = (byte) (5387204 ^ 5387205 - state);
        PEAA23A2 peeked = KB89A51C.AE0693AA();
        left = ~KB89A51C.AE0693AA().I70C8989();
        right = ~peeked.I70C8989();
        // On the first pass this is 1 % 1 = 0. None of the three tests below then holds, and 0 +
        // 2359812228 - 2359812227 makes state 1, selecting case 1 (label_00).
        state %= state;
        if (~state >= state * 1) goto label_06;
        if (0u > (uint) (-460524126 & state)) goto label_01;
        if (((int) (state / 329999414u) * (state % -46669411) | 1210749056) <= (-1391160656 & (state | state) >> (state >>> state << -state))) goto label_02;
        state = (byte) (state / (uint) ~(state / -1539920506) + 2359812228u - 2359812227u);
        continue;
        label_00:
        state = (byte) (2 + ((1914998943 - state & state) << (state % state & -1364906061) ^ ~state));
        label_01:
        combined = new G430389D(left | right);
        // On the first pass state is 0, and the low bytes 16 and 60 of the two constants OR to 60.
        // At label_02, 60 >> (60 & 31) is 0, so key becomes 0 and state becomes 8, which selects
        // case 2 (label_03).
        state = (byte) ((state > 50u ? 1 : 0) | -1027847408 | 1166249020 >>> state);
        label_02:
        key = ~(uint) (state == 354621082 ? 1 : 0) * ((uint) state >> (state | state));
        state = (byte) (8u ^ key);
        continue;
        label_03:
        state = (byte) (1108295508 + ((int) ((key - 1661403679u) * 4062981409u & (key & 4288030636u)) - (-2078376400 >>> state / state)));
        label_04:
        PEAA23A2 source = combined;
        right = ~KB89A51C.AE0693AA().I70C8989();
        // left is the complement of combined's value, and right the complement of a fresh AE0693AA
        // value. label_05 ANDs them, giving the complement of their OR.
        left = ~source.I70C8989();
        key = state & 1555683610u;
        if ((-1474532559 - state ^ 1303332495 << state) * (0 << (-460745678 - state < state ? 1 : 0)) < (byte) ~key * -state) goto label_01;
        state = (byte) (522659885 % (state + 925629372 >>> ~(int) key) + -1993232);
        continue;
        label_05:
        state = (byte) (3146472585u + (39u | 4294936721u * (3611045682u / key)) + 1560236420u);
        KB89A51C.H80E5739(new G430389D(right & left));
        if ((int) (850075940u / ~(key - key)) % 536870912 + ((int) (key % state) + (state >>> (int) (4240239383u / key))) == (int) ((uint) (3845959192u == (1428777765u & key) ? 1 : 0) - key)) goto label_04;
        label_06:
        state = (byte) (key | 155000095u);
        if (key == 0u) goto label_01;
        key = (uint) (-785306608 | state) % (uint) (state - 318922141);
        // Without the shift, -887888629 / 396910237 truncates to -2, and -2 + 65535 = 65533 wraps
        // to -3. With the shift the quotient is -4, so index becomes -5.
        index = (short) ((-887888629 << (3624790409u == key ? 1 : 0)) / 396910237 - -65535);
        state = (byte) (state - 557534502);
        if ((int) key % -743652054 == 0) goto label_02;
        state = (byte) ((state | 1837344560) - 1837344721);
        continue;
        label_07:
        state = (byte) (-570651672 - state ^ -570651847);
        // loaded is kept for label_08, which passes its J12218AC result to H80E5739.
        loaded = KB89A51C.HD0F6727(index);
        if (((uint) (-493892567 << (-205713771 ^ state)) / (key | (uint) (2898147086u < state ? 1 : 0)) & key - 3692591539u + 0u) != 0u) goto label_06;
        state = (byte) ((uint) ((int) (514151723u / (state & key)) & (-1757439744 ^ state)) % (uint) ((956412310 ^ (int) key % -1744365800) + state) - 20549543u);
      }
      // Reached only through case 5; this is the method's single exit.
      label_08:
      state = (byte) ((46 < (807423768 & state) % (state & -383306851) / 1949290773 ? 1 : 0) - -249);
      KB89A51C.H80E5739(loaded.J12218AC());
    }
}
