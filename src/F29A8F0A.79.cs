public partial class F29A8F0A
{
	/// <summary>
	/// Works as a state machine: the ushort k is recomputed in each labelled block, and k % 22 at
	/// L2 picks the next block, so calls to AD004B06 and KB89A51C happen in the order the k values
	/// produce, not in the order the lines appear. Values fetched in one block (e, g, n, p, r and
	/// the PEAA23A2 locals) are used by later blocks, so check which earlier block set a block's
	/// inputs before moving it.
	/// </summary>
	private void L10CEB18()
	{
		// a and b feed both the branch tests and the next-state arithmetic, and many expressions
		// divide or take a remainder by them, so a zero reaching one of those throws
		// DivideByZeroException.
		ushort a = default(ushort), b = default(ushort);
		short c = default(short), e = default(short);
		PEAA23A2 g = default(PEAA23A2);
		byte n = default(byte);
		int p = default(int), r = default(int);
		PEAA23A2 v = default(PEAA23A2), @as = default(PEAA23A2), by = default(PEAA23A2), cr = default(PEAA23A2);
		L0: ;
		ushort k;
		// s is read once here and again each time L33 jumps to L0; L6 jumps back to L1, which
		// resets k to 16472, while s is nonzero, and L5 is the only block that changes s.
		byte s = AD004B06.PB8154AE();
		L1:
		k = 16472;
		// Worked start: k % 1712976003 is 16472, so the comparison is false, the quotient is 0 and
		// the jump to L23 is not taken.
		if ((sbyte)(k < k % 1712976003 ? 1 : 0) / -1531376469 != 0)
		{
			goto L23;
		}
		// For k = 16472 the right side evaluates as the uint 3577169648, so the comparison gives 0
		// and k becomes 792; 792 % 22 is 0, so the first dispatch takes case 0 and runs the lines
		// after the switch.
		k = (ushort)((k > (uint)(~(k + -717814121) / (int)~((uint)(k & k) / 1378891044u)) ? 1 : 0) - -792);
		// Blocks that end in goto L2 return here; remainders 1 to 21 jump to their labels, and
		// remainder 0 breaks to the lines below the switch.
		L2:
		switch (k % 22u)
		{
		case 0u:
			break;
		case 1u:
			goto L3;
		case 2u:
			goto L4;
		case 3u:
			goto L5;
		case 4u:
			goto L6;
		case 5u:
			goto L7;
		case 6u:
			goto L9;
		case 7u:
			goto L10;
		case 8u:
			goto L13;
		case 9u:
			goto L15;
		case 10u:
			goto L17;
		case 11u:
			goto L22;
		case 12u:
			goto L24;
		case 13u:
			goto L26;
		case 14u:
			goto L27;
		case 15u:
			goto L28;
		case 16u:
			goto L29;
		case 17u:
			goto L30;
		case 18u:
			goto L31;
		case 19u:
			goto L32;
		case 20u:
			goto L33;
		case 21u:
			goto L34;
		}
		// From k = 792, k >> k shifts by 24 and gives 0, the divisor becomes uint.MaxValue and the
		// quotient 0, so k goes back to 16472 before e is fetched.
		k = (ushort)(16472u + 3861417861u / ~((uint)(k >> k) / 2593065493u * k));
		e = AD004B06.H3AEFF83();
		// The shift count 16472 is masked to 24, which leaves a low byte of 0, so k =
		// (ushort)(-447300858 / 41865) = (ushort)(-10684) = 54852; subtracting 50715 then gives
		// 4137, which is 1 mod 22 and leads to L3.
		k = (ushort)(((byte)(1024064940 << k) - 447300858) / 41865);
		if (-3905 * -k == 0)
		{
			goto L21;
		}
		k -= 50715;
		goto L2;
		L3:
		k = (ushort)(-(k + 874105115 << k % 1245001735) - -867393092);
		// This g and the e read after the switch are the two arguments that L4 passes to
		// KB89A51C.L89DBB34.
		g = KB89A51C.AE0693AA();
		k = (ushort)((uint)(k / (-280916259 + k)) % k);
		k = (ushort)(41780u + k % (uint)~k);
		goto L2;
		L4:
		k = (ushort)((int)((uint)(k & k) % k) >> ((int)(k % 16777856u) >>> (int)(k / 1520066566u) * -1811068531));
		KB89A51C.L89DBB34(e, g);
		a = (ushort)(k ^ 1242718256);
		if ((uint)(k * 747416585) / 3644302517u != 0u)
		{
			goto L23;
		}
		k = (ushort)((uint)(k / -1324714713 * 1279250584 ^ (int)((uint)(k >>> a) % 120569140u)) / (uint)~(a % ~(a >> a)) + 1829u);
		goto L2;
		L5:
		k = (ushort)((k >> 17) + k >>> (a + k | -315971021 * (int)(3264584086u % a)));
		// 62622134 < (0 or 1) is always false, so the value subtracted is 0 ^ 1 and s drops by
		// exactly one on each visit to L5.
		s = (byte)(s - (12424u * (uint)(62622134 < (714115473 == a ? 1 : 0) ? 1 : 0) ^ 1u));
		// Casting to short and back keeps the same 16 bits, so this assignment leaves k unchanged.
		k = (ushort)(short)k;
		k = (ushort)((-1641667316 & k) - -65454);
		goto L2;
		L6:
		k = (ushort)(-655622144 + (161747850 << 329444401 - (a ^ a)));
		if (s != 0)
		{
			goto L1;
		}
		b = (ushort)((int)((uint)(-1658936405 - a) % (uint)((int)(1908191623u % a) % 238344893)) % (-1012364357 | -843300730 + k));
		if (~(2216099457u / ~(k % 1653239186u)) % (b % (uint)((sbyte)a << (a >> 8))) <= (uint)(3917544814u > (uint)(-1057969305 & -373719387 << (b < k ? 1 : 0)) ? 1 : 0))
		{
			goto L23;
		}
		k = (ushort)(((uint)k / (uint)a >> 29) - 4294905977u);
		goto L2;
		L7:
		k = (ushort)(k % (k << 9) ^ 61319);
		L8:
		n = AD004B06.PB8154AE();
		a = (ushort)~((uint)(-159225042 >>> a) > (uint)(-1197359598 % a) & -904710383 >> b > a ? 1 : 0);
		k = (ushort)(1916914269 + (a ^ -1916923590));
		goto L2;
		L9:
		k = (ushort)((k * 1382583127 == 1285849091 ? 1 : 0) & (289405457 ^ a));
		// v keeps the IB9D9A21 instance so that the L11 block can call IBBB3532 on it.
		v = new F29A8F0A.IB9D9A21((sbyte)n);
		k = (ushort)(b == b / b >>> 856889731 / ~k ? 1 : 0);
		if (~(b * (-628078543 % a) % 1224819883) == 0)
		{
			goto L11;
		}
		k = (byte)((uint)(a & a) % (uint)~k >> k);
		k = (ushort)(170110790 ^ (a | 170091156));
		goto L2;
		L10:
		k = (ushort)((1 | ((sbyte)k >> a) % -1474446423) - -256);
		L11: ;
		F29A8F0A.PEAA23A2 ct = v;
		// The value reported at L12 is p + r: the IBBB3532 result of a fresh AE0693AA value plus
		// that of v.
		p = KB89A51C.AE0693AA().IBBB3532();
		r = ct.IBBB3532();
		L12:
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(p + r));
		a = (ushort)(a % -1514625236);
		k = (ushort)(b % 858851844 - (int)((uint)(b * k) % ~((uint)(b > -986188276 ? 1 : 0) / b)) - -698496);
		goto L2;
		L13:
		k = (ushort)(663346834 % (~(b ^ -635629005) / a) - 2872);
		L14:
		e = AD004B06.H3AEFF83();
		a = (ushort)(k & -1754510472);
		k = (ushort)(a - (a ^ b) - -47011);
		goto L2;
		L15:
		k = (ushort)(-2395 + b);
		L16:
		g = KB89A51C.HD0F6727(e);
		if (a + (k << k) * ((uint)k < (uint)k ? 1 : 0) > (1315999741 | b))
		{
			goto L20;
		}
		by = g.J12218AC();
		if ((-120 ^ a) == 0)
		{
			goto L21;
		}
		k = (ushort)(~a ^ -45303);
		goto L2;
		L17:
		k = (ushort)(255u ^ (uint)((1000825635 ^ b) >>> 23 >>> (b - a == a - k ? 1 : 0)) / (uint)~-(int)(1u / b));
		L18:
		p = AD004B06.NA1F7235();
		L19:
		L20:
		@as = new F29A8F0A.BF3E65B1(p);
		L21:
		k = (ushort)(52678195 << (1661688992 >>> (int)(k % 1572706480u)));
		if ((uint)(3084894067u > (uint)(b * (-2113461572 * k)) ? 1 : 0) / ((uint)(-358178144 - k) % a % 3988760977u) > (uint)((int)(999253674u % k) ^ (a ^ -2509)))
		{
			goto L19;
		}
		k = (ushort)(((uint)(103909780 + b) % (k % 2853937684u) | a) + 4294960429u);
		goto L2;
		L22:
		k = (ushort)(((b << (int)(b / 3407565605u)) + ((b | -1212807803) << b)) / b ^ 734379);
		L23: ;
		// L23 reports the bitwise OR of the complemented IBBB3532 results of by and @as, then
		// derives a new e from c and b and fetches g for it.
		F29A8F0A.PEAA23A2 @do = @as;
		r = ~by.IBBB3532();
		p = ~@do.IBBB3532();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(r | p));
		c = (short)(3330992553u / ~(b / 353640601u));
		e = (short)(((c ^ (-1137005140 % ~c ^ b)) << c % ~c) - -62885);
		g = KB89A51C.HD0F6727(e);
		// Multiplying by 0 makes b zero whatever c and the old b were, but the shifted operand is
		// still evaluated first, including its division by the old b.
		b = (ushort)(0 * (-1120754045 >> -(int)((uint)c / b)));
		c = (short)(a - -1515913587 - k >> 8);
		if ((uint)(c - -1450038214) <= (uint)((int)((uint)c % uint.MaxValue) / (-158064348 % (-1357703619 << b))))
		{
			goto L25;
		}
		// With b now 0, ~b is uint.MaxValue and c becomes 0.
		c = (short)(0u / (uint)~b);
		k = (ushort)(-(b << 30 == a - 1283758269 ? 1 : 0) >>> 28 ^ 40844);
		goto L2;
		L24:
		k = (ushort)((ushort)(b << c + k) - -52787);
		// cr is read by L26, which calls IBBB3532 on it.
		cr = g.J12218AC();
		L25:
		b = (ushort)(-((1351422903 > k / ~c ? 1 : 0) - (c + (int)(b / 120010656u))));
		// From L25, control can go back to L14, which fetches a new e, or to L20, which rebuilds
		// @as.
		if (b << c >> (k & c >> 0) / (-902166091 >>> (c ^ 464793145)) <= ~-(b / a) - (k + a))
		{
			goto L14;
		}
		if (404443448 - c == 0)
		{
			goto L20;
		}
		k = (ushort)((a | ~c) - -53034);
		goto L2;
		L26:
		k = (ushort)(52791u ^ 1071949909u % ((uint)b % (uint)a % b));
		// L26 stores complemented IBBB3532 results in r and p but does not report them; L27 passes
		// r | p to H80E5739.
		F29A8F0A.PEAA23A2 id = cr;
		r = ~KB89A51C.AE0693AA().IBBB3532();
		p = ~id.IBBB3532();
		a = (ushort)(~k - (int)(1468507064u / a));
		k = (ushort)(b + a - (1785718976 + (k ^ b)) + 1785689021);
		goto L2;
		L27:
		k = (ushort)((short)((a | -1098682855) >>> 18) - -40595);
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(r | p));
		if ((uint)~(k << 29) <= (uint)(-709392762 << a) / ~((uint)c / 2753013897u))
		{
			goto L12;
		}
		k = (ushort)(154986030 + (41 / ~c << ((k | -2017472243) ^ (int)(a % 874018480u))) + -154956817);
		goto L2;
		L28:
		k = (ushort)(((uint)(a + -1197309411) % (uint)~c < (uint)(~k << k) ? 1 : 0) ^ 52787);
		// The p fetched here is the one L29 reports, unless another block replaces it first.
		p = AD004B06.NA1F7235();
		c = (short)(-234110974 / ~b ^ -746091256 - a);
		if (c <= -a)
		{
			goto L8;
		}
		k = (ushort)((-746113003 & (-1332072703 | c) << (k ^ b)) % (-1978910040 + b) ^ -109646773);
		goto L2;
		L29:
		k = (ushort)(52787u + (713896963u / (uint)(short)a >> (-b << k) - -1886855669));
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(p));
		if ((uint)(-(-89557476 << k)) % 2015726216u == 0u)
		{
			goto L18;
		}
		k = (ushort)((1208267537 >>> a) % (b | k & -1598639347) / (a >> 31 ^ 1018153007) ^ 29849);
		goto L2;
		L30:
		k = (ushort)(~b - -118323);
		e = AD004B06.H3AEFF83();
		b = (ushort)((-158933196 + (k >> c)) / 990523314 > 1267474830 ? 1 : 0);
		k = (ushort)((-1734249324 > c ? 1 : 0) * k >>> 20 ^ 53786);
		goto L2;
		L31:
		k = (ushort)(306137539 + -(b + 306084752));
		g = KB89A51C.HD0F6727(e);
		// ~ of 0 or 1 is -1 or -2, never 0, so this jump to L18 is never taken.
		if (~(2158044976u < k ? 1 : 0) == 0)
		{
			goto L18;
		}
		k = (ushort)(4030911938u + (uint)~c % (uint)(-1732318832 * (387533476 + a)));
		goto L2;
		L32:
		k = (ushort)((-k << k << c * c) + -2147430861);
		KB89A51C.H80E5739(g.J12218AC());
		c = (short)(595567598 / (k / a << c));
		if ((-1425807970 | a) == 0)
		{
			goto L16;
		}
		k = (ushort)((uint)((short)(2544832526u / k) / k) % (uint)(c | 0) + 49432u);
		goto L2;
		L33:
		k = (ushort)(1243556919u % (uint)(-2045287885 - b | (int)((uint)(k >>> a) % ~((uint)a % (uint)a))) - 1243504132u);
		// L33 runs the whole fetch, convert and report sequence in one block, then may restart at
		// L0, which reads s again.
		e = AD004B06.H3AEFF83();
		g = KB89A51C.HD0F6727(e);
		KB89A51C.H80E5739(g.J12218AC());
		if (((uint)(c % k) % 3565585086u ^ (uint)(c << (a | k)) / 1316385914u) == 0u)
		{
			goto L0;
		}
		k = (ushort)((1533323758 | (1218337280u > (uint)(b | a) ? 1 : 0)) & b ^ 37179);
		goto L2;
		L34:
		k = (ushort)((k ^ 837576659) - 837560501);
	}

	/// <summary>
	/// Follows the same pattern with the sbyte g as state: each pass of the loop switches on g %
	/// 15, the chosen block recomputes g and continues, and remainder 14 is the only way out of the
	/// loop, to L27, which fetches b from HD0F6727(a) and reports its J12218AC result.
	/// </summary>
	private void IA87059C()
	{
		short a = default(short);
		PEAA23A2 b = default(PEAA23A2);
		byte c = default(byte);
		int e = default(int), k = default(int), n = default(int);
		uint p = default(uint);
		int r = default(int), s = default(int);
		PEAA23A2 v = default(PEAA23A2), @as = default(PEAA23A2), by = default(PEAA23A2);
		sbyte g = 0;
		while (true)
		{
			// (uint)g sign-extends negative states, so the remainder depends on the 32-bit
			// pattern; for example g = -1 gives 4294967295 % 15 = 0.
			switch ((uint)g % 15u)
			{
			case 0u:
				break;
			case 1u:
				goto L1;
			case 2u:
				goto L2;
			case 3u:
				goto L3;
			case 4u:
				goto L4;
			case 5u:
				goto L7;
			case 6u:
				goto L10;
			case 7u:
				goto L16;
			case 8u:
				goto L17;
			case 9u:
				goto L20;
			case 10u:
				goto L21;
			case 11u:
				goto L23;
			case 12u:
				goto L25;
			case 13u:
				goto L26;
			case 14u:
				goto L27;
			}
			a = AD004B06.K42FE93E();
			L0:
			b = KB89A51C.AE0693AA();
			// From g = 0 the low byte of the sum is 126; on the next line the low bytes 134 XOR
			// 153 give 31, and 31 % 15 is 1, so the first pass hands the a and b just fetched to
			// KB89A51C.L89DBB34 in L1.
			g = (sbyte)(-747519106 + g);
			g = (sbyte)(-1274935548 - g ^ -1274935655);
			continue;
			L1:
			g = (sbyte)(126 ^ (g & g + -1499359945) / g << g + -1341480573);
			KB89A51C.L89DBB34(a, b);
			if ((int)~((uint)g % (uint)~(g >>> g)) >= (1619944337 ^ g))
			{
				goto L15;
			}
			g = (sbyte)(((uint)~(g - -536153044) / (uint)g < (uint)g ? 1 : 0) + 2);
			continue;
			L2:
			g = (sbyte)(~((uint)(1528761856 * g) % 3843076745u % 2417637790u) ^ 3655081443u);
			// c is the byte that L3 wraps in LFA9FE92 and that L14 reports after L13 rewrites it.
			c = AD004B06.K6333086();
			e = g > ((uint)~g < (uint)(261261443 >> g) ? 1 : 0) ? 1 : 0;
			if ((1845633469 | -2088020038 - g) >= ~(g << 12))
			{
				goto L12;
			}
			if ((-669754171 < (-1878261347 % g << 28) - -779198461 ? 1 : 0) >= (-408741099 ^ g >>> 17) * (int)(3106850579u % (uint)(-425905093 >>> -1607406304 % e)))
			{
				goto L6;
			}
			if (~e * 446678938 == 0)
			{
				goto L13;
			}
			g = (sbyte)(((1359031716 ^ e) & (int)((uint)(g - -332198619) % 2962037948u)) + -285221073);
			continue;
			L3:
			g = (sbyte)((1882212880 + e << ((g % -1649653213 > 1613239960 ? 1 : 0) | e)) + 530541660);
			// L4 calls IBBB3532 on v and C52F8EA1 on a fresh AE0693AA value; L7 uses the results.
			v = new F29A8F0A.LFA9FE92(c);
			if ((int)(((3273872419u ^ (uint)e % 3937371447u) & (uint)(g == g ? 1 : 0)) / 2947483166u) != (e & (-634996082 & 2100369467 >>> e)) >>> (int)((uint)e / (uint)g))
			{
				goto L8;
			}
			k = ~(g * 35903115) % ~((1289937940 | (993824642 < g ? 1 : 0)) / 2039244198);
			if ((-1038604760 | (-1078593792 - e | k >> 2)) == 0)
			{
				goto L11;
			}
			if (-(k * (873274036 / (-1280804840 << e))) != 0)
			{
				goto L13;
			}
			g = (sbyte)(((uint)((int)((uint)e % (uint)~k) % (e - k - g)) < (uint)(g - 23174) ? 1 : 0) + 48);
			continue;
			L4:
			g = (sbyte)(e << 3 ^ 118);
			F29A8F0A.PEAA23A2 cr = v;
			p = KB89A51C.AE0693AA().C52F8EA1();
			r = cr.IBBB3532();
			L5:
			L6:
			n = ~(k & -2044585678);
			k = k + e & 43142460;
			g = (sbyte)((uint)g / 705648140u ^ 50u);
			continue;
			L7:
			g = (sbyte)(-355983554 ^ (((uint)e > 2250767134u ? 1 : 0) - (g | 355983519) ^ (short)e));
			// p is reinterpreted as int and shifted right unsigned; the shift count uses only its
			// low five bits, so only those bits of the mask built from r and n change the result.
			@as = new F29A8F0A.BF3E65B1((int)p >>> (r & (-32 ^ ~(int)((uint)(95168263 >> n) % (uint)((uint)(e << 26) < 345669903u ? 1 : 0)))));
			L8:
			k = e;
			L9:
			if (((byte)(1362471462 - g) ^ n << g) == 0)
			{
				goto L5;
			}
			k = 1965126026 >>> n % e * g;
			continue;
			L10: ;
			// L10 reports r + s, built from IBBB3532 on a fresh AE0693AA value and on @as.
			F29A8F0A.PEAA23A2 ct = @as;
			r = KB89A51C.AE0693AA().IBBB3532();
			s = ct.IBBB3532();
			L11:
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(r + s));
			L12:
			n = (sbyte)~(-1616870255 | n) ^ -e;
			if (1670744113 % (n & g) % ~(e + n) / (k | 1759) > (e << 10) * -1031763456)
			{
				goto L24;
			}
			L13:
			c = (byte)(~(-760037575 / k ^ g) ^ -128);
			L14:
			KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(c));
			L15:
			k = (sbyte)(-k) + (186751514 > ~e ? 1 : 0) * ~k;
			a = (short)(487043170 ^ (521318150 >>> g | 487018397) << -(g >>> (g | n)));
			k = n;
			g = (sbyte)(2023 ^ -31121254 >>> ((short)e | e * -518844652 % 1075208361));
			continue;
			L16:
			g = (sbyte)(-5378858 ^ (-2039080992 * k | 304867738 / g / n));
			b = KB89A51C.HD0F6727(a);
			e = -588774596 + k;
			e ^= 1865380894;
			if (k / -904712647 != 0)
			{
				goto L0;
			}
			g = (sbyte)(1073741847 + ((k | g * k << n) << (byte)(3103859724u / (byte)k)));
			continue;
			L17:
			g = (sbyte)(((k | e / (1303860405 | n)) << (int)((uint)(k >> 27 ^ k) / (uint)(e - -1339795665))) - -127);
			L18:
			by = b.J12218AC();
			e = -1978604796 | k;
			if ((uint)e / 429696314u % (977245448u / ((uint)n / 1159493819u)) + 3082154553u / (3088833087u % (uint)n / 339714830u) == 0u)
			{
				goto L22;
			}
			L19:
			e = (g & 1736817164 & (e ^ 874495165)) * ~~k;
			if ((byte)g % k != 0)
			{
				goto L14;
			}
			g = (sbyte)(1487800998 >> e);
			if ((g | (int)(51128335u % (uint)~(k - k))) >>> (2133481915 << e | e) == 0)
			{
				goto L9;
			}
			g = (sbyte)((ushort)e - -54);
			continue;
			L20:
			g = (sbyte)(-n + ~((999426575 > k ? 1 : 0) >> e - e) - 89);
			F29A8F0A.PEAA23A2 @do = by;
			// s and r hold complemented IBBB3532 results that L21 combines with OR.
			s = ~KB89A51C.AE0693AA().IBBB3532();
			r = ~@do.IBBB3532();
			e = n | 0;
			g = (sbyte)((0 >> g) - -10);
			continue;
			L21:
			g = (sbyte)(n - 0 ^ 89);
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(s | r));
			if ((int)((byte)k / 1118943259u >> (((short)n ^ k) & (ushort)g)) == (863111908 * k | -249820891 % (1226553481 - g) << 1))
			{
				goto L18;
			}
			L22:
			n = 186763317 / k >>> (227967107 % (k | k) >>> 1);
			a = (short)((int)((uint)(g >> 12) / (uint)(k + g)) - -65533);
			if ((uint)(k % (47 * k) & (short)(e % -692250102) >>> (e << 10)) < (uint)~((e ^ g) << e))
			{
				goto L5;
			}
			g = (sbyte)(((g == k ? 1 : 0) ^ (1476347545 | ~n)) / k + 1610600181);
			continue;
			L23:
			g = (sbyte)(g - 146);
			L24:
			b = KB89A51C.HD0F6727(a);
			k = -59419248 * (g - k % 1099845426 * (g < n ? 1 : 0));
			if (e / ~(1074065326 % e) == 0)
			{
				goto L19;
			}
			g = (sbyte)(27 ^ (byte)(706554776 << e));
			continue;
			L25:
			g = (sbyte)(135274585 ^ (-885053654 % n | 1714396329));
			// L25 reports b.J12218AC for the b left by L16 or L24.
			KB89A51C.H80E5739(b.J12218AC());
			n = g & e;
			g = (sbyte)((int)((uint)k / 1638333979u) + (n << e) - -43);
			continue;
			L26:
			g = (sbyte)(1846880556 + (1395321626 + k));
			// L26 gets a new a from AD004B06, which the next HD0F6727 call uses.
			a = AD004B06.K42FE93E();
			g = (sbyte)n;
			if ((short)(3073621691u / (uint)~(g == -2088682618 ? 1 : 0)) >>> (int)((uint)n / ~((uint)(n / -761608132) / (uint)k)) != 0)
			{
				goto L24;
			}
			g = (sbyte)(29 + (int)((uint)(e >> n | g) / (uint)~(-1988526214 % ~(n / -1480744684))) % ~(-1140787174 & (63 > (byte)n ? 1 : 0)));
		}
		L27:
		g = (sbyte)(n - (-373443065 >>> k) / -1550398460);
		b = KB89A51C.HD0F6727(a);
		KB89A51C.H80E5739(b.J12218AC());
	}
}
