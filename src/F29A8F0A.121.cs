/*
 * Runs sequences of operations over PEAA23A2 values, taking operands from the field AD004B06 and
 * exchanging values with the field KB89A51C. A984421C is the entry point: it passes its int
 * argument to AD004B06.L70CAE95 and its object argument, wrapped as D6292AA6, to
 * KB89A51C.H80E5739. It then invokes handlers from the static table L2366F87 in a loop, each
 * chosen by AD004B06.B113CC37, and returns the O49ED917 object of the value KB89A51C.AE0693AA
 * yields at the end. FE21E29C and L505F1B5 are private state machines in which an int state picks
 * a case and a recomputed int seed picks the next case through an unsigned modulus table. Both
 * build int results as BF3E65B1 from the IBBB3532 values of the PEAA23A2 objects they obtain, and
 * both return only from their default case.
 */
using System;

#nullable disable
public partial class F29A8F0A
{
  /// <summary>
  /// State 0 is the first case run, most cases finish by setting state 2 to reach the dispatcher,
  /// and the only return is in default. Data moves between cases only through the locals declared
  /// below, so a case that reads one of them sees whatever the most recent case to set it left
  /// there.
  /// </summary>
  private void FE21E29C()
  {
    // Index read in cases 13 and 41 and narrowed from mix in case 29; cases 15 and 41 look it up
    // through KB89A51C.HD0F6727 and case 31 stores to it.
    short slot = 0;
    F29A8F0A.PEAA23A2 value = null;
    // left and right are the int operands for the BF3E65B1 values built in cases 9, 12, 22 and 28;
    // most cases that set them store complements, while case 25 stores the raw IBBB3532 values.
    int left = 0;
    // mix is recomputed from seed in many cases and, unlike seed, also feeds the data path through
    // the counter update in case 5.
    int mix = 0;
    int right = 0;
    // pending, copy, combined and sum hold values built in one case and consumed in a later one.
    F29A8F0A.PEAA23A2 pending = null;
    F29A8F0A.PEAA23A2 copy = null;
    F29A8F0A.PEAA23A2 combined = null;
    F29A8F0A.PEAA23A2 sum = null;
    // seed drives branching: the dispatcher in case 2 reduces it to a state number, and case
    // conditions test it together with mix.
    int seed = 0;
    // remaining is a byte, so every subtraction into it wraps modulo 256, e.g. 1 minus 1 gives 0
    // while 0 minus 1 gives 255.
    byte remaining = 0;
    int state = 0;
    while (true)
    {
      switch (state)
      {
        case 0:
          // Loads the byte counter that case 7 tests before each further pass through case 1.
          remaining = this.AD004B06.D82837BB();
          state = 1;
          break;
        case 1:
          seed = -14478;
          // seed was set to a fixed constant on the previous line, so this condition does not
          // depend on anything read from AD004B06 or KB89A51C.
          if ((uint) ((-265265890 ^ seed + seed) & (int) ((uint) (2081579689u > (uint) seed ? 1 : 0) % (uint) seed / (uint) (0 | seed))) > (uint) (-468325580 << (seed >> 28 >>> seed)))
          {
            state = 12;
            break;
          }
          seed = (int) ((uint) (sbyte) ((uint) seed % (uint) seed) % 2854070583u) ^ 1689957888;
          state = 2;
          break;
        case 2:
          // The unsigned remainder of seed by 19 selects the next state. The uint cast
          // reinterprets a negative seed: seed = -1 becomes 4294967295, whose remainder is 5,
          // selecting state 11. Remainder 18 yields 40, which has no case and therefore ends the
          // method through default.
          state = ((uint) seed % 19u) switch
          {
            0u => 41,
            1u => 3,
            2u => 4,
            3u => 6,
            4u => 9,
            5u => 11,
            6u => 13,
            7u => 14,
            8u => 17,
            9u => 22,
            10u => 24,
            11u => 28,
            12u => 31,
            13u => 32,
            14u => 34,
            15u => 35,
            16u => 37,
            17u => 39,
            _ => 40
          };
          break;
        case 41:
          seed = -155804372 % ((-620457969 < (seed & seed) ? 1 : 0) + (seed >> 20)) + -13130;
          // A short index from AD004B06.I781F008 is looked up through KB89A51C.HD0F6727; the
          // PEAA23A2 found is kept in value for cases 3, 18 and 38.
          slot = this.AD004B06.I781F008();
          value = this.KB89A51C.HD0F6727(slot);
          if ((int) (1821012493u % (uint) ~((seed >>> 26) * -702391801 > seed ? 1 : 0)) <= seed - 0)
          {
            state = 10;
            break;
          }
          seed = ((uint) (1728219581 ^ seed) / (uint) ~(seed - seed) == 1628900933u ? 1 : 0) - -280241812;
          state = 2;
          break;
        case 3:
          seed = seed * -660529988 ^ -462994494;
          // H80E5739 receives the result of J12218AC on value, not value itself.
          this.KB89A51C.H80E5739(value.J12218AC());
          // ~~x equals x and seed & seed equals seed, so mix becomes the current seed.
          mix = ~~(seed >>> 0 & seed);
          seed = -984967119 + (-(int) ((uint) seed % 3617951759u) + -1464796485);
          state = 2;
          break;
        case 4:
          seed = (int) ((uint) (-452276580 - (seed > -1038967805 ? 1 : 0)) / 5u) - 768552621;
          state = 5;
          break;
        case 5:
          // The constants sum to 14365, so remaining drops by 14365 + mix - (mix >> 7), reduced
          // modulo 256 by the byte cast; with mix = 0 that is a drop of 29.
          remaining = (byte) (remaining - (24595 + mix - 781838897 - (mix >> 7) - -781828667));
          // Int multiplication wraps, so 174 * seed is zero only when seed is 0 or int.MinValue.
          if (174 * seed == 0)
          {
            state = 29;
            break;
          }
          seed = -1542735193 + (-98213861 >> (mix + mix >>> seed) << mix);
          state = 2;
          break;
        case 6:
          seed = (-233251706 >>> mix) - 29972;
          state = 7;
          break;
        case 7:
        {
          // A non-zero counter sends control back to case 1 for another pass; zero moves on to
          // take two operands.
          if (remaining != 0)
          {
            state = 1;
            break;
          }
          // top keeps the first AE0693AA value, and the second call supplies left; both operands
          // are complemented before use.
          F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
          left = ~this.KB89A51C.AE0693AA().IBBB3532();
          right = ~top.IBBB3532();
          state = 8;
          break;
        }
        case 8:
          mix = -((seed << mix) / (-2136054395 >> mix)) / (int) (2191444237u / (uint) (seed / mix));
          mix = 690749440 % ~-(-828081894 % ~mix);
          seed = 145831387 + (2050933804 >> ((-2019302003 % ~mix | -1391945979) >> 20));
          state = 2;
          break;
        case 9:
          seed = (int) ((uint) (short) (seed == 369955134 ? 1 : 0) % (uint) (-837106779 * ~seed)) - 14478;
          // For complemented operands ~a & ~b equals ~(a | b) by De Morgan's law; the result is
          // held in pending until case 12 combines it.
          pending = new F29A8F0A.BF3E65B1(left & right);
          seed = (3878532610u == 4294967214u / (uint) (-1146256767 / seed) ? 1 : 0) ^ seed & 1521369881;
          if (mix / 255 - (-399908937 & mix) >= (-1094755833 >> seed & 32392 >>> seed) - (-1900894580 + (-mix & -987375326)))
          {
            state = 0;
            break;
          }
          state = 10;
          break;
        case 10:
          mix = (byte) (138033682u / ~(444829071u / (uint) ~-mix));
          if ((seed & 1630755589) + ((int) ((uint) mix / (uint) seed) | mix) + (seed | (int) ((uint) mix / (uint) seed >> 12)) == 0)
          {
            state = 25;
            break;
          }
          seed = (seed ^ -535000408 ^ 772192752) & mix + seed + mix;
          if (978740605u / (uint) ~mix != 0u)
          {
            state = 38;
            break;
          }
          seed = seed * -1793401584 - 1339596763;
          state = 2;
          break;
        case 11:
          seed = -988523904 ^ seed << mix * (seed - 775331363) - (mix | seed) * seed;
          state = 12;
          break;
        case 12:
        {
          // held is pending from case 9 or case 34. Complementing both operands and OR-ing them
          // gives ~(x & p), where x comes from the next AE0693AA value; that result goes straight
          // to H80E5739.
          F29A8F0A.PEAA23A2 held = pending;
          left = ~this.KB89A51C.AE0693AA().IBBB3532();
          right = ~held.IBBB3532();
          this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
          seed += -1324049121;
          if (mix != 0)
          {
            state = 36;
            break;
          }
          seed = -1206100449 ^ -1878087031 >>> (454475037 >> seed >>> mix) & (-65407985 << seed * -38400493) % ~mix;
          state = 2;
          break;
        }
        case 13:
          seed = (-477591881 ^ seed % seed + 565241738) - 8356894;
          // Reads a fresh slot for case 15 to look up; value is not refreshed until that case
          // runs.
          slot = this.AD004B06.I781F008();
          mix = seed / ~seed - mix | -2086202866 * seed;
          seed = -1934137565 + (-1154746980 % -mix << seed);
          state = 2;
          break;
        case 14:
          seed = -1651751004 % ~((int) (1044309775u % (uint) mix) >> (seed | mix)) ^ -1044849377;
          state = 15;
          break;
        case 15:
          // Uses the slot from the most recent case that set it, which may be case 13, 29 or 41.
          value = this.KB89A51C.HD0F6727(slot);
          if (~mix / (2082164122 & 755057810 + mix) != 0)
          {
            state = 29;
            break;
          }
          state = 16;
          break;
        case 16:
          mix = seed / (seed / -175440226) * 1983796152;
          seed = (int) ((uint) ((487970229 >>> mix | mix) * (-1362351931 ^ seed)) / 623271u);
          seed = 194412205 + seed ^ -1953917602;
          state = 2;
          break;
        case 17:
          seed = 2417 + (int) ((uint) mix % 3837093818u % (uint) mix);
          state = 18;
          break;
        case 18:
          // Keeps the J12218AC result of value in copy for case 20.
          copy = value.J12218AC();
          seed = mix * mix;
          if ((mix & mix) == (seed | 60481))
          {
            state = 10;
            break;
          }
          state = 19;
          break;
        case 19:
          mix = seed & 26;
          if ((uint) ((int) (2098233518u % (uint) (mix ^ 1377010327)) ^ (-1516190402 | 104247066 + mix)) <= (uint) mix)
          {
            state = 21;
            break;
          }
          state = 20;
          break;
        case 20:
        {
          // right comes from a new AE0693AA value and left from copy. When the condition below
          // holds, case 20 runs again and calls AE0693AA once more, so each extra pass takes
          // another value.
          F29A8F0A.PEAA23A2 source = copy;
          right = ~this.KB89A51C.AE0693AA().IBBB3532();
          left = ~source.IBBB3532();
          mix = (764306706 & mix) % ~mix;
          if ((uint) ((seed | -1676841695 / seed << 20) + ((seed < mix ? 1 : 0) ^ mix)) < (uint) ((uint) (mix * mix) > (uint) ((0 - (-593389025 << seed)) % 941375522) ? 1 : 0))
          {
            state = 20;
            break;
          }
          state = 21;
          break;
        }
        case 21:
          if ((mix >> (int) (0u / (uint) ~(seed < seed ? 1 : 0)) > 1126012829 ? 1 : 0) == -1820186449 + mix)
          {
            state = 1;
            break;
          }
          seed = seed / 10 << (seed % (-510262615 - mix) >>> 13);
          if ((uint) (-1875795938 & seed) / (uint) ~(ushort) (mix + mix) % (uint) ~(mix >>> 19) < (uint) mix)
          {
            state = 5;
            break;
          }
          state = 2;
          break;
        case 22:
          // Combines whatever left and right hold from the last case that set them; with
          // complemented operands the OR equals ~(a & b).
          combined = new F29A8F0A.BF3E65B1(right | left);
          state = 23;
          break;
        case 23:
          if ((uint) ((2048675738 & mix << 12) / -2121921637) >= (uint) (-(1552840980 >> seed) < -(mix - seed >> mix % seed) ? 1 : 0))
          {
            state = 33;
            break;
          }
          seed = seed / (seed + seed >> mix * mix % ~(sbyte) mix) + -1837067588;
          state = 2;
          break;
        case 24:
          seed = 551506770 % (-457353190 - (mix / ~mix | 512329505)) ^ 539912178;
          state = 25;
          break;
        case 25:
        {
          // Unlike most other cases, the operands here are not complemented, so case 28 adds the
          // raw IBBB3532 values.
          F29A8F0A.PEAA23A2 stored = combined;
          left = this.KB89A51C.AE0693AA().IBBB3532();
          right = stored.IBBB3532();
          state = 26;
          break;
        }
        case 26:
          seed = mix & -436123382;
          if ((2477670968u & ~((uint) seed % 3339928471u)) == 0u)
          {
            state = 23;
            break;
          }
          state = 27;
          break;
        case 27:
          seed = -1 & seed;
          if ((uint) (-734109614 ^ seed) < (uint) mix)
          {
            state = 15;
            break;
          }
          mix = seed - mix;
          seed = mix - -1829360671;
          state = 2;
          break;
        case 28:
          seed = seed % -107020773 + -10007530;
          // The int addition wraps in the default unchecked context, e.g. int.MaxValue + 1 gives
          // int.MinValue.
          sum = new F29A8F0A.BF3E65B1(left + right);
          state = 29;
          break;
        case 29:
          if ((uint) ((int) (1385276044u % (uint) (seed + -426689369)) / ~(seed << seed << mix & 1)) <= (uint) (-1949677084 * (-1019235066 * (-686751480 >>> seed) >> mix)))
          {
            state = 8;
            break;
          }
          mix = ~(mix * 70114844);
          // Only the low 16 bits survive the ushort cast, and the short cast reads them as signed,
          // so 0xFFFF becomes -1.
          slot = (short) (ushort) (1149953183 | mix);
          state = 30;
          break;
        case 30:
          mix = seed + 1387854256;
          if (mix + 70 == 0)
          {
            state = 1;
            break;
          }
          mix = (int) ((uint) (seed * 134603264) % (uint) mix) / (-1589614640 / ~seed) / -1;
          if ((uint) (1836899277 + mix) <= (uint) (seed & ~((uint) mix < (uint) seed ? 1 : 0) + -853805563))
          {
            state = 16;
            break;
          }
          seed = (int) ((uint) (mix - (seed >> 27)) / (uint) ~seed) * mix - 1934484044;
          state = 2;
          break;
        case 31:
          seed = mix * 2032508712 | -mix | (int) (1040562860u / (uint) seed) - mix;
          // value is also set to sum, so later cases that read value see the object just stored at
          // slot through L89DBB34.
          value = sum;
          this.KB89A51C.L89DBB34(slot, value);
          mix = (int) ((uint) (seed & 571498807) % (uint) (1092176538 - mix) + (uint) mix % ~((uint) mix / (uint) ~seed));
          seed = ((uint) (seed * 2109609882) < uint.MaxValue ? 1 : 0) + 2032191904;
          state = 2;
          break;
        case 32:
          seed = ~(-479057288 + (-809939175 ^ mix)) * (seed / 674180124 % 1745821831 - 1672266511) ^ -1480857384;
          // right is taken directly as an int from AD004B06.D7B97530 rather than from a PEAA23A2
          // value.
          right = this.AD004B06.D7B97530();
          state = 33;
          break;
        case 33:
          if (-1433113415 >>> mix == 0)
          {
            state = 18;
            break;
          }
          seed = (mix + -1724940411 & mix / ~mix) + 32736;
          if ((817159199u | (uint) (seed | -1299742298) / 3442204431u & (uint) (-1803016676 == mix ? 1 : 0)) == 0u)
          {
            state = 12;
            break;
          }
          seed = ((0u / (uint) ~(seed % ~mix) == 0u ? 1 : 0) << -1078300745 % ~(mix | (int) ((uint) seed / (uint) ~mix))) - -1606034597;
          state = 2;
          break;
        case 34:
          seed = 32736 + (seed & mix) % ~mix;
          // The result of I6BBFA37 on right is wrapped as D6292AA6 and kept in pending, which case
          // 35 moves into value.
          pending = new F29A8F0A.D6292AA6(this.I6BBFA37(right));
          mix = seed * seed - ((mix >> 26) % -35100828 & 163984635);
          if (1637958185 - ~mix + seed == 0)
          {
            state = 27;
            break;
          }
          seed = mix;
          if (-155694076 * (sbyte) (-1868565091 - seed) == ((mix >> 4 >> (sbyte) seed) + (mix >>> 31) % seed) % (13 >>> mix))
          {
            state = 25;
            break;
          }
          seed = 567336255 + (2050658304 ^ seed);
          state = 2;
          break;
        case 35:
          seed = -919905899 - seed ^ 1587539030;
          value = pending;
          seed = mix ^ 0;
          if ((uint) (seed * (-904014711 % mix)) < (uint) (1135808389 - mix))
          {
            state = 20;
            break;
          }
          state = 36;
          break;
        case 36:
          if ((seed ^ -1417158231) > seed + 268894338)
          {
            state = 30;
            break;
          }
          if (0 % seed >>> (seed >>> 5 << mix) != 0)
          {
            state = 1;
            break;
          }
          seed = 459530937 + (mix + ((int) ((uint) seed % (uint) mix) | -665547941));
          state = 2;
          break;
        case 37:
          seed = (int) ((uint) (-1549949386 >>> (seed << seed % -368371822)) / (uint) mix) + 1071645694;
          state = 38;
          break;
        case 38:
          // Builds an E189C284 from value's O49ED917 object together with this instance and keeps
          // it in copy.
          copy = new F29A8F0A.E189C284(value.O49ED917(), this);
          seed = mix;
          if (-451319282 << (seed | seed >>> 17) == 0)
          {
            state = 19;
            break;
          }
          mix = -6 ^ mix;
          if (-(mix << (-298341887 == mix ? 1 : 0)) < seed << 0)
          {
            state = 26;
            break;
          }
          seed = 556796730 ^ seed * (seed >>> mix);
          state = 2;
          break;
        case 39:
        {
          seed = 140 - seed + -554681682;
          // copy receives the next AE0693AA value through HCA004A9, and value keeps a reference to
          // that same value.
          F29A8F0A.PEAA23A2 target = copy;
          value = this.KB89A51C.AE0693AA();
          target.HCA004A9(value);
          // Shift counts on int use only their low 5 bits, so large counts such as 1600838793 -
          // seed still shift by 0 to 31.
          if (((seed * seed ^ mix + -1734121550) >>> mix) % (int) ~(3768046763u / (uint) seed / (uint) (mix | -1103754600) & 255484215u) == (int) ((uint) mix % 1342351897u) >> 1600838793 - seed)
          {
            state = 7;
            break;
          }
          seed = ~(((uint) mix > 1502890533u ? 1 : 0) & 55626815) - 912516064;
          state = 2;
          break;
        }
        default:
          // States without a case, including 40 from the dispatcher, end the method here.
          seed = ~(-(seed | 186321587) + -2004121949) ^ 2096339995;
          return;
      }
    }
  }

  public object A984421C(object G234F825, int M299A824)
  {
    // Both setup calls come before the try, so if either throws, the exception leaves without the
    // finally block running.
    this.AD004B06.L70CAE95((object) M299A824);
    int seed = -507641080;
    this.KB89A51C.H80E5739(new F29A8F0A.D6292AA6(G234F825));
    object result;
    try
    {
      while (true)
      {
        try
        {
          seed = 311550527;
          // Each pass looks up a delegate in L2366F87 by the index AD004B06.B113CC37 returns and
          // passes it this, so the handler works on the same AD004B06 and KB89A51C fields.
          F29A8F0A.L2366F87[this.AD004B06.B113CC37()](this);
          // seed is reset to the same constant at the start of every pass, so the first half of
          // the break test has the same result each time. K13F9C17 is consulted only when that
          // half is false.
          seed = ~(ushort) seed;
          if ((uint) (seed >>> -seed) <= (uint) (-~seed % seed) / (uint) ~seed || this.AD004B06.K13F9C17())
            break;
        }
        catch (Exception ex)
        {
          // An exception from a handler is handled by the small state machine below. After it
          // reaches state 5, seed is updated and the outer loop begins another pass, so a caught
          // exception does not on its own end A984421C.
          seed = -11142;
          int state;
          if (seed >> (seed - -1943020117 >>> 27) << ~(-1476425483 + (seed << seed)) == 0)
          {
            state = 4;
          }
          else
          {
            seed = -606589234 ^ ~(seed / -1458624104);
            state = 0;
          }
          while (state != 5)
          {
            switch (state)
            {
              case 0:
                // Remainder 1 goes to case 3 and 2 ends the handling; remainder 0 resets seed to
                // -11142 (seed * 0 is 0). It then goes to case 2 if AD004B06.K22F219E returns
                // non-null, and otherwise to case 1.
                uint branch = (uint) seed % 3u;
                if (branch == 1u)
                {
                  state = 3;
                }
                else if (branch == 2u)
                {
                  state = 5;
                }
                else
                {
                  seed = -11142 ^ seed * 0;
                  state = this.AD004B06.K22F219E() != null ? 2 : 1;
                }
                break;
              case 1:
                // Passes the caught exception to P1386AA9.L70CAE95.
                this.P1386AA9.L70CAE95(ex);
                state = 2;
                break;
              case 2:
                // OR with the non-zero constant -1192187159 is never zero, so this case sets state
                // 0.
                state = (-1192187159 | seed) == 0 ? 1 : 0;
                break;
              case 3:
                // Calls KB89A51C.P3891EBA, then continues into the default arm as state 4.
                this.KB89A51C.P3891EBA();
                state = 4;
                break;
              default:
                do
                {
                  // Passes the result of P1386AA9.J5AD6D19 to AD004B06.L70CAE95 at least once,
                  // repeats while the seed test holds, then returns to case 0.
                  this.AD004B06.L70CAE95(this.P1386AA9.J5AD6D19());
                }
                while ((int) (1253618968u / (uint) seed) / (-1892263509 >>> seed % (seed & 27799306)) == (-824705025 & seed));
                seed = seed - -393675631 ^ -1991430332;
                state = 0;
                break;
            }
          }
          seed = ((int) (1595834558u / (uint) seed) ^ seed) + 1640225741;
        }
      }
      // Reached only through the break; the result is the object of the value AE0693AA yields once
      // the handlers finish.
      result = this.KB89A51C.AE0693AA().O49ED917();
    }
    finally
    {
      do
      {
        // Runs on both normal exit and an escaping exception. seed gets the same constant on every
        // pass, so the repeat test has the same outcome each time; afterwards M23DCE17.BA2E9881 is
        // called.
        seed = -115028900;
        this.KB89A51C.IA264508();
      }
      while ((seed - 54334 >>> seed / seed | (int) (1409952787u % (uint) (seed + seed))) == 0);
      this.M23DCE17.BA2E9881();
    }
    return result;
  }

  /// <summary>
  /// Works like FE21E29C, but state -1 is the dispatcher, taking the unsigned remainder of seed by
  /// 31. The data cases read a byte counter and short slots from AD004B06 and look values up
  /// through KB89A51C.HD0F6727. They also store through L89DBB34 and hand AND- and OR-combined
  /// complemented ints to H80E5739.
  /// </summary>
  private void L505F1B5()
  {
    int left = 0;
    int right = 0;
    short slot = 0;
    F29A8F0A.PEAA23A2 value = null;
    short mix = 0;
    byte remaining = 0;
    F29A8F0A.PEAA23A2 copy = null;
    int seed = 270413;
    int state = -1;
    while (true)
    {
      switch (state)
      {
        case -1:
          // At entry seed is 270413 = 31 × 8723, so the remainder is 0 and the first case run is
          // -2, which loads remaining. Remainder 30 yields 51, which has no case and returns
          // through default.
          state = ((uint) seed % 31u) switch
          {
            0u => -2,
            1u => 1,
            2u => 2,
            3u => 3,
            4u => 4,
            5u => 6,
            6u => 10,
            7u => 11,
            8u => 12,
            9u => 13,
            10u => 14,
            11u => 18,
            12u => 21,
            13u => 22,
            14u => 24,
            15u => 26,
            16u => 27,
            17u => 30,
            18u => 32,
            19u => 35,
            20u => 36,
            21u => 38,
            22u => 39,
            23u => 40,
            24u => 41,
            25u => 43,
            26u => 45,
            27u => 46,
            28u => 49,
            29u => 50,
            _ => 51
          };
          break;
        case -2:
          // Loads the byte counter that cases 15, 31 and 42 test against zero.
          remaining = this.AD004B06.K6333086();
          state = 0;
          break;
        case 0:
          seed = (ushort) ((byte) (seed >> seed) % ~(1250792607u / (uint) seed));
          if (~(seed << 21) == 0)
          {
            state = 5;
            break;
          }
          seed = 0 >> (201942017 > seed ? 1 : 0) / (seed & seed) >>> ((uint) seed > 2763878821u % (uint) seed ? 1 : 0);
          seed = seed + (1810380641 >> seed / 1863487398) / ~(1996539190 * seed) ^ 891599456;
          state = -1;
          break;
        case 1:
        {
          // seed *= 0 makes seed 0, so the test below depends only on constants.
          seed *= 0;
          F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
          left = ~this.KB89A51C.AE0693AA().IBBB3532();
          right = ~top.IBBB3532();
          // The two values from AE0693AA are complemented and AND-ed, giving ~(a | b), which goes
          // straight to H80E5739 instead of being held in a local.
          this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));
          if ((uint) (-915550761 / ((uint) (0 / (110102544 - seed)) < (uint) ((-1936185926 | seed) >>> (-1095723084 & seed)) ? 1 : 0)) >= (uint) ((-(1438280735 | seed) ^ seed) >> ((uint) (-1774254174 > seed ? 1 : 0) < 32u ? 1 : 0) - -1038084835))
          {
            state = 29;
            break;
          }
          seed = ((1497292956 << seed & seed / (20508326 + seed)) >>> seed) - 1170349667;
          state = -1;
          break;
        }
        case 2:
          seed = -512 + ((seed ^ 1772824992 / seed) * ((int) ((uint) seed / 3113229717u) << seed) >> (-543664843 << ((seed ^ -536501204) << seed)));
          // slot is a short from AD004B06.K42FE93E; mix is also a short, so each assignment to it
          // keeps only the low 16 bits.
          slot = this.AD004B06.K42FE93E();
          mix = (short) ((1000191745 - seed == -1774934095 ? 1 : 0) / ~seed >> (-977201442 >> seed));
          seed = ((int) ((uint) seed % 2584792223u * 1644439200u) / (625346773 | mix - seed) ^ 774196633) - 1033983361;
          state = -1;
          break;
        case 3:
          seed = mix << (mix ^ 1152276626);
          value = this.KB89A51C.HD0F6727(slot);
          seed = (seed ^ mix | seed % ~mix) >> seed ^ -1282622703;
          if ((short) ((int) ((uint) mix % 2103395556u) - seed) == 0)
          {
            state = 16;
            break;
          }
          seed = (int) ((uint) mix % (uint) ((int) (2469462951u % (uint) ~mix) * ~mix)) / -368975810 - -823237647;
          state = -1;
          break;
        case 4:
          seed = ((-26207 | seed) & 1) + 28844091 - 1311466795;
          state = 5;
          break;
        case 5:
          // Hands over the J12218AC result of value, so value stays in the local slot it came
          // from.
          this.KB89A51C.H80E5739(value.J12218AC());
          // seed + -2147328989 is zero only when seed equals 2147328989.
          if (seed + -2147328989 == 0)
          {
            state = 28;
            break;
          }
          seed = seed * (1359376682 - seed) + 460328161;
          state = -1;
          break;
        case 6:
          seed = (int) ((uint) (mix >>> 30) % (2512219265u % (uint) (-seed))) - 1282622703;
          state = 7;
          break;
        case 7:
          slot = this.AD004B06.K42FE93E();
          value = this.KB89A51C.HD0F6727(slot);
          state = 8;
          break;
        case 8:
          mix = (short) (616152609 + mix);
          state = 9;
          break;
        case 9:
          // 234881024 is 3584 × 65536, so its low 16 bits are zero and the short cast leaves mix
          // unchanged.
          mix = (short) (mix + 234881024);
          if ((8918588 * seed ^ seed) == 0)
          {
            state = 9;
            break;
          }
          seed = (mix & -341452102) - (int) ((uint) mix % (uint) ((int) (2341183669u % (uint) seed) * mix)) ^ 1871670233;
          state = -1;
          break;
        case 10:
          seed = ((int) ((uint) seed % 1386781874u) & (-seed << 26 & mix)) - 1349731567;
          // The body runs at least once and calls J12218AC again on each repeat. Because 136082585
          // is odd, the product is zero only when mix is zero.
          do
          {
            copy = value.J12218AC();
            mix = (short) (12 ^ seed);
          }
          while (136082585 * mix == 0);
          seed = 1862589873 * mix;
          seed = 943316141 + ((seed & 11) >> (int) ((uint) ~mix / (uint) mix));
          state = -1;
          break;
        case 11:
        {
          seed = mix - -1198932073 - 61444985;
          // held is copy from case 10 or 46, and right comes from a new AE0693AA value; both are
          // complemented for case 12 or 50.
          F29A8F0A.PEAA23A2 held = copy;
          right = ~this.KB89A51C.AE0693AA().IBBB3532();
          left = ~held.IBBB3532();
          mix = (short) (1277396371 >>> (mix / mix >> 17 >>> ((-1145770604 ^ seed) >> 14)));
          seed = 1347575290 ^ (mix | -1403529236);
          state = -1;
          break;
        }
        case 12:
          seed = (mix + (int) ((uint) seed % 3191378742u / (uint) (mix & seed)) >>> 26) - -1137469390;
          // ~a & ~b equals ~(a | b) for the complemented operands set in case 11, 16, 34 or 49.
          this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
          if (2022180879 >>> (mix >> mix / -904706414) * mix == (int) (3323914511u / ((uint) mix % (uint) seed)))
          {
            state = 28;
            break;
          }
          seed = mix * (681566194 - (mix >> 8)) + -1321402389;
          state = -1;
          break;
        case 13:
          seed = ((mix | mix) << 29) - 473143283;
          // Subtracts mix + 31342, which the byte cast reduces modulo 256.
          remaining = (byte) (remaining - (mix - -31342));
          mix = (short) ((uint) (sbyte) (1905660858 >>> seed) / (uint) (seed >>> 0));
          seed = (1579528998 << (mix << mix + 1622884742 < 713361319 / (mix << seed) ? 1 : 0)) - 683367110;
          state = -1;
          break;
        case 14:
          seed = -1905887185 + (-1251610661 + mix);
          state = 15;
          break;
        case 15:
        {
          // A non-zero counter goes back to case 0; zero goes on to case 16 to take operands.
          byte before = remaining;
          seed ^= 1137199168;
          if (before != 0)
          {
            state = 0;
            break;
          }
          state = 16;
          break;
        }
        case 16:
        {
          F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
          right = ~this.KB89A51C.AE0693AA().IBBB3532();
          left = ~top.IBBB3532();
          mix = (short) (-seed);
          if ((uint) (seed - 1310262701 << (int) ((uint) (mix << 27) % (uint) seed)) <= (uint) seed)
          {
            state = 44;
            break;
          }
          state = 17;
          break;
        }
        case 17:
          mix = (short) (2176706994u / (uint) seed << ((uint) (1042758029 & mix) < (uint) mix ? 1 : 0));
          seed = -1768936198 ^ mix * -762985799 << (int) ((uint) seed / 556999297u / (uint) mix);
          state = -1;
          break;
        case 18:
          seed = (mix | 0) - -254315;
          state = 19;
          break;
        case 19:
          // Wraps right & left as BF3E65B1 in copy; case 20 can move it into value.
          copy = new F29A8F0A.BF3E65B1(right & left);
          state = 20;
          break;
        case 20:
          mix = (short) (mix - 2058696836);
          if (((40361 ^ seed) % (1334342938 | mix) | mix * ((int) ((uint) seed / 3878470408u) + seed)) < -mix)
          {
            state = 19;
            break;
          }
          // Here slot comes from arithmetic on mix and seed rather than from K42FE93E.
          slot = (short) (-1545200873 + (int) ((uint) (1545266409 - (mix & -mix)) % (uint) ~(mix < seed ? 1 : 0)));
          mix = (short) ((uint) (-348815429 >> ~mix) % (uint) (-1303078312 / (seed ^ -462)));
          if (-(7 >> mix) == -1775524184 - (mix + seed))
          {
            state = 15;
            break;
          }
          mix = (short) (-1152545043 + mix);
          if ((uint) (-904980203 - seed) < (uint) ((int) (168856241u / (uint) seed) / ((seed & -1697290803) >> mix * mix)))
          {
            state = 48;
            break;
          }
          // value takes the BF3E65B1 from case 19, ready for case 21 to store.
          value = copy;
          if ((816064318 ^ seed) == 0)
          {
            state = 5;
            break;
          }
          seed = -109154425 ^ (int) ((uint) (mix ^ 1703398077) % (uint) (-seed) + (uint) (218349108 / mix) % (uint) ~(1493476490 < (mix > seed ? 1 : 0) ? 1 : 0));
          state = -1;
          break;
        case 21:
          seed = 203832584 - seed + 1457797064;
          // Stores value at slot through L89DBB34; the AE0693AA result on the next line is not
          // kept.
          this.KB89A51C.L89DBB34(slot, value);
          this.KB89A51C.AE0693AA();
          if (seed * 1443666111 - (570712865 + seed >> seed) != 0)
          {
            state = 23;
            break;
          }
          seed = (int) ((uint) (mix << (seed >>> 16)) / (uint) seed) ^ (int) ((uint) seed / (uint) (-seed)) * -14113926;
          seed = (int) (2351723038u / (uint) mix) - -2059219994;
          state = -1;
          break;
        case 22:
          seed = 298282 + mix;
          state = 23;
          break;
        case 23:
          mix = (short) ((int) ((uint) mix / 3643744063u) % mix & seed - seed);
          seed = (92325800 * seed / 1901163160 << (seed & seed)) - 920158451;
          state = -1;
          break;
        case 24:
          seed = -seed / (-mix | seed | mix) - -270414;
          // Reloads the counter for the loop that cases 25, 29, 31 and 40 drive.
          remaining = this.AD004B06.K6333086();
          state = 25;
          break;
        case 25:
          // A comparison yields 1 or 0, so seed becomes 0 or 1 before the next test.
          seed = (uint) (seed ^ seed & (int) ((uint) seed % 3602011561u)) > (uint) (mix >> ~(-717959395 >> seed)) ? 1 : 0;
          if (-177 << (int) ((uint) mix % 2561664814u) * -(mix >> 22) == 0)
          {
            state = 37;
            break;
          }
          seed = mix | 0;
          seed = 103549213 ^ (-56228179 | seed) >>> (mix | (mix > 893312417 ? 1 : 0)) / ~(seed >> mix);
          state = -1;
          break;
        case 26:
          seed = ((uint) (mix * mix) > 445843733u ? 1 : 0) + mix;
          slot = this.AD004B06.K42FE93E();
          if ((3423150340u & (uint) (-191547110 << seed & 791489041) % (uint) ~-(ushort) mix) == 0u)
          {
            state = 17;
            break;
          }
          seed = 1230559491 ^ 529667730 >> 952068158 / ~-((uint) seed > 1284811678u ? 1 : 0);
          state = -1;
          break;
        case 27:
          seed = -1122372847 * (int) ((uint) mix % ~((uint) mix / 2023444648u)) & seed;
          value = this.KB89A51C.HD0F6727(slot);
          state = 28;
          break;
        case 28:
          this.KB89A51C.H80E5739(value.J12218AC());
          state = 29;
          break;
        case 29:
          // mix * 1 - -1 equals mix + 1, so with mix = 0 the counter drops by one, e.g. from 3 to
          // 2.
          remaining = (byte) (remaining - (mix * 1 - -1));
          seed = -1296387779 | seed;
          seed = 1377889939 + ((1150879036u / (uint) ~(mix % ~mix) > (uint) (-1039261526 >> seed) ? 1 : 0) ^ mix);
          state = -1;
          break;
        case 30:
          seed = ((byte) (seed ^ 604078135) << (int) (1042421395u / ((uint) seed / (uint) seed))) - 1382371011;
          state = 31;
          break;
        case 31:
        {
          // A non-zero counter goes to case 25. When it is zero, a seed other than -1 goes to case
          // 33 to reload it.
          byte before = remaining;
          seed ^= -1296133776;
          if (before != 0)
          {
            state = 25;
            break;
          }
          if (seed - -1 != 0)
          {
            state = 33;
            break;
          }
          mix = (short) ~seed;
          seed = ((int) (949621276u & (uint) (mix ^ -2127885043) / 2240206356u) < mix ? 1 : 0) + -552005640;
          state = -1;
          break;
        }
        case 32:
          seed = 2367568 + (936378365 | seed);
          state = 8;
          break;
        case 33:
          remaining = this.AD004B06.K6333086();
          state = 34;
          break;
        case 34:
        {
          // If this test fails, two fresh AE0693AA values are taken as complemented operands, with
          // top holding the first.
          if (mix >> seed >>> mix + (seed << mix) >>> 22 > (int) ((uint) (-1282084962 / seed) / (uint) (-1035015706 / (int) ~((uint) (mix % ~mix) / 1u))))
          {
            state = 42;
            break;
          }
          F29A8F0A.PEAA23A2 top = this.KB89A51C.AE0693AA();
          left = ~this.KB89A51C.AE0693AA().IBBB3532();
          right = ~top.IBBB3532();
          if (seed - -988279247 <= (-962536045 & (mix & mix)))
          {
            state = 9;
            break;
          }
          seed = 59922957 ^ 2341 / (-seed ^ seed + -1558884858) % ~-((1579683755 & mix) << mix);
          state = -1;
          break;
        }
        case 35:
          seed = 1999271846 - (int) ((uint) mix / 697461430u) - -717895654 - -1578070209;
          // OR of the complemented operands is ~(a & b); it goes straight to H80E5739.
          this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
          // mix becomes 0 or 1 from the comparison.
          mix = (short) (772523524u < (uint) ((538877875 ^ mix) >> 12) ? 1 : 0);
          if ((seed | -434627783) == (seed | -8))
          {
            state = 29;
            break;
          }
          seed = (short) (3053771671u + (uint) (mix - -787466869) / 2158355991u) + 901462681;
          state = -1;
          break;
        case 36:
          seed = -279177 ^ (ushort) ((seed | mix) >> (int) ((uint) seed / 280595391u)) / ~mix;
          state = 37;
          break;
        case 37:
          slot = this.AD004B06.K42FE93E();
          mix = (short) (785667280 ^ -mix);
          seed = (int) ((uint) (mix & seed) % 2585094311u) ^ 18986682;
          state = -1;
          break;
        case 38:
          seed = (-1022795513 | seed) ^ -1020405838;
          value = this.KB89A51C.HD0F6727(slot);
          if ((short) seed + seed == 0)
          {
            state = 31;
            break;
          }
          seed = (1236913075 == seed - (-1975654602 + mix) ? 1 : 0) - 1500996422;
          state = -1;
          break;
        case 39:
          seed = -2031035967 + (2031306380 | (1294875295u < (uint) (seed % seed) ? 1 : 0) >> 7);
          this.KB89A51C.H80E5739(value.J12218AC());
          // The comparison makes seed 0 or 1 before it is reshifted on the next line.
          seed = 1 > seed % (1202987280 % (487064870 - seed)) ? 1 : 0;
          seed = (seed << (mix >>> (int) (3442354747u % (uint) ~seed)) | seed) - -1991142020;
          state = -1;
          break;
        case 40:
          seed = ~seed - -1991142021;
          // The subtracted amount is reduced modulo 256 by the byte cast.
          remaining = (byte) (remaining - (seed * 1077412889 ^ 1));
          if ((seed & (int) ((uint) mix % (uint) mix / 3753099285u ^ 36u)) == -mix)
          {
            state = 37;
            break;
          }
          seed = (mix ^ (int) ((uint) mix % 524183046u)) + -66442218;
          state = -1;
          break;
        case 41:
          seed = (int) (2065023236u % (1301118854u % (uint) seed)) - 763904382;
          state = 42;
          break;
        case 42:
        {
          // mix += on a short wraps at 16 bits: -20000 plus -21712 is -41712, which becomes 23824.
          byte before = remaining;
          seed ^= 270413;
          mix += -21712;
          if (before != 0)
          {
            state = 34;
            break;
          }
          if ((uint) (seed ^ (int) ((uint) (mix / (1032835205 << seed)) / 2259799424u)) >= (uint) (-8140412 / ((uint) (mix == mix ? 1 : 0) < (uint) seed ? 1 : 0) ^ mix))
          {
            state = 7;
            break;
          }
          seed = -1021760371 ^ (int) ((uint) seed % (uint) (seed - -443422207));
          state = -1;
          break;
        }
        case 43:
          seed = -854569050 >>> (int) ((uint) mix / (uint) ~mix) >> 29 ^ ((-1467417807 == seed ? 1 : 0) ^ (seed >> mix) / ~(mix > 663789107 ? 1 : 0)) ^ -1021760269;
          state = 44;
          break;
        case 44:
          slot = this.AD004B06.K42FE93E();
          seed = mix * (344533948 >> mix);
          seed = -(-1 * (seed * mix + seed)) - 1551623107;
          state = -1;
          break;
        case 45:
          seed = -382059231 == -seed ? 1 : 0;
          value = this.KB89A51C.HD0F6727(slot);
          mix = (short) (((uint) mix < 3317444907u ? 1 : 0) * -104299187 * (short) ((uint) (1715266438 - seed) / 1547357960u));
          seed = -2098690069 + seed - -1042976691;
          state = -1;
          break;
        case 46:
          seed = (int) (3073073309u / (uint) (-1218968090 >>> seed)) - 1536536654;
          // copy holds the J12218AC result of value for case 49.
          copy = value.J12218AC();
          state = 48;
          break;
        case 48:
          // If the modulus test is zero, case 48 runs again with seed recomputed from mix.
          seed = ~mix + (int) ((uint) ~seed / (uint) ~seed) | -232102014;
          if (1658361568u % (uint) (1619683096 >>> seed) == 0u)
          {
            state = 48;
            break;
          }
          seed = (1310106790 << seed & seed & (-seed + seed) / mix) - 586264505;
          state = -1;
          break;
        case 49:
        {
          seed = 2006925139 + ((mix | seed) ^ ((seed < -2020850268 ? 1 : 0) | 230585233) + 2008424862);
          // held is copy, and right comes from a new AE0693AA value; both are complemented for
          // case 50.
          F29A8F0A.PEAA23A2 held = copy;
          right = ~this.KB89A51C.AE0693AA().IBBB3532();
          left = ~held.IBBB3532();
          // mix >> 1 is an arithmetic shift, so -3 becomes -2 and 5 becomes 2.
          mix = (short) (0 + (mix >> 1));
          seed = (mix >> (int) ((uint) mix % (uint) (mix < 1394900893 ? 1 : 0)) & -1071284224) + 661384734;
          state = -1;
          break;
        }
        case 50:
          seed = (int) ((uint) seed / (uint) mix) ^ (70432305 >> seed) % seed * 1578340265 ^ -232095821;
          // The complemented operands AND-ed give ~(a | b), handed to H80E5739.
          this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right & left));
          if ((uint) ((seed >> (int) ((uint) (mix & 548171681) % (uint) mix)) - (mix >>> (-1970444128 & mix)) * mix) <= (uint) seed % 3239302144u / (uint) seed)
          {
            state = 20;
            break;
          }
          seed = ~(1412820646 ^ (-2128571464 > (seed | 204130049) ? 1 : 0)) - 455231143;
          state = -1;
          break;
        default:
          // Reached for dispatcher result 51 or any state without a case; this is the method's
          // only return.
          seed = (seed ^ -1323014403) - 794373276;
          return;
      }
    }
  }
}
