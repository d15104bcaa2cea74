public partial class F29A8F0A
{
	private void K63FD003()
	{
		F29A8F0A.PEAA23A2 top = KB89A51C.AE0693AA();
		int left = ~KB89A51C.AE0693AA().IBBB3532();
		int right = ~top.IBBB3532();
		// ~a & ~b equals ~(a | b), so this pushes the NOR of the two popped values.
		F29A8F0A.PEAA23A2 nor = new F29A8F0A.BF3E65B1(left & right);
		right = KB89A51C.AE0693AA().IBBB3532();
		left = nor.IBBB3532();
		// The addition wraps on overflow in an unchecked context, as every int add and shift in
		// this handler does.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(right + left));

		F29A8F0A.PEAA23A2 copy = KB89A51C.HD0F6727(-1).J12218AC();
		left = ~KB89A51C.AE0693AA().IBBB3532();
		right = ~copy.IBBB3532();
		// NOR again, of the popped value and the value read from slot -1.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left & right));

		short index = AD004B06.J72AFA1E();
		F29A8F0A.PEAA23A2 loaded = KB89A51C.HD0F6727(index).J12218AC();
		right = AD004B06.E49F0394();
		F29A8F0A.PEAA23A2 constant = new F29A8F0A.BF3E65B1(right);
		right = loaded.IBBB3532();
		left = constant.IBBB3532();
		F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(right + left);

		right = ~KB89A51C.AE0693AA().IBBB3532();
		left = ~sum.IBBB3532();
		// NOR of the popped value and the local-plus-constant sum.
		F29A8F0A.PEAA23A2 masked = new F29A8F0A.BF3E65B1(right & left);
		byte operand = AD004B06.GE12518A();
		F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(operand);
		uint bits = masked.C52F8EA1();
		left = shift.IBBB3532();
		// >>> shifts in zeros, and the count keeps only its low five bits, so an operand of 33
		// shifts by 1.
		F29A8F0A.PEAA23A2 shifted = new F29A8F0A.BF3E65B1((int)bits >>> (left & 31));
		index = AD004B06.J72AFA1E();
		KB89A51C.L89DBB34(index, shifted);

		operand = AD004B06.GE12518A();
		// The sbyte cast sign-extends, so an operand byte of 255 adds -1.
		F29A8F0A.PEAA23A2 small = new F29A8F0A.IB9D9A21((sbyte)operand);
		left = KB89A51C.AE0693AA().IBBB3532();
		right = small.IBBB3532();
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));

		index = AD004B06.J72AFA1E();
		loaded = KB89A51C.HD0F6727(index).J12218AC();
		left = AD004B06.E49F0394();
		constant = new F29A8F0A.BF3E65B1(left);
		left = ~loaded.IBBB3532();
		right = ~constant.IBBB3532();
		// ~a | ~b equals ~(a & b), so this pushes the NAND of the local and the inline constant.
		KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));

		index = AD004B06.J72AFA1E();
		KB89A51C.H80E5739(KB89A51C.HD0F6727(index).J12218AC());
	}

	private void M03E3785()
	{
		int value = default;
		sbyte scratch = default;
		short index = default;
		F29A8F0A.PEAA23A2 local = default;
		ushort state = 40707;
		// Each state update keeps only the low 16 bits through the ushort cast; the order of steps
		// depends on these exact values.
		state = (ushort)(state * -1139491687 * 1043119520 - 56978525 + 1071261625);
		while (true)
		{
			bool reload;
			switch (state % 6u)
			{
			case 1:
				state = (ushort)(-2078978774 + state << 12 ^ 1463439107);
				KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(value));
				state = (ushort)((uint)(state | state) / (byte)(2056711340 / state) + state);
				state = (ushort)scratch;
				if ((scratch | (int)((uint)~scratch / (uint)(scratch >> 30))) > ((int)((uint)(-1229185089 - state) % (uint)(scratch & scratch)) / state & 1436594432))
				{
					reload = true;
					break;
				}
				index = (short)((scratch ^ -157438582 + scratch) - 157373085);
				state = (ushort)(scratch % (-(1361531522 % scratch) * (state + scratch - (int)(3097567163u % state))));
				if (144492820 + (-1550320622 + scratch >>> ~state) / state == 0)
				{
					return;
				}
				state = (ushort)((state ^ -664519177) - -664511695);
				continue;
			case 2:
				state = (ushort)((~scratch >>> scratch / 2124252679 >>> (state << state << state) > 1821909542 ? 1 : 0) - -65484);
				reload = true;
				break;
			case 3:
				state = (ushort)(65230 + (byte)(scratch >>> 6));
				do
				{
					local = KB89A51C.HD0F6727(index);
					scratch = (sbyte)(scratch | 1848359987);
				}
				while (255 - state == 0);
				state = (ushort)(-131856912 ^ -131821385 + scratch);
				continue;
			case 4:
				state = (ushort)(1413356985 & (-scratch << scratch - 404950579) * 1270584721 ^ 68876892);
				KB89A51C.H80E5739(local.J12218AC());
				if ((((scratch | 2049831100) >> scratch) / (state * (680714881 >> scratch)) & -672650131 >> (scratch >>> 14)) <= ~state - ((int)(1446088715u % (uint)scratch) & (-1157325642 >> state | -1473218154)))
				{
					reload = false;
					break;
				}
				state = (ushort)(scratch + -625197305 ^ -625207921);
				continue;
			case 5:
				state = (ushort)((uint)scratch / (uint)(state % scratch) + 4168710215u);
				return;
			default:
				state = (ushort)(state * (state * -state) - 307324221);
				value = AD004B06.I0B3001D();
				scratch = (sbyte)((state << (state ^ 152780161 | 111027184)) % (short)(state * 1026501043));
				state = (ushort)(12159u ^ (uint)(104047406 + scratch) / state);
				continue;
			}
			// When reload is set, the slot is read again with the current index before its value
			// is pushed.
			if (reload)
			{
				local = KB89A51C.HD0F6727(index);
			}
			KB89A51C.H80E5739(local.J12218AC());
			index = AD004B06.K42FE93E();
			scratch = (sbyte)(232 + state);
			state = (ushort)((1144196361 >>> (state << (-1901036649 >>> scratch))) * (918321456 / (992655150 - scratch)) ^ 28083);
		}
	}
}
