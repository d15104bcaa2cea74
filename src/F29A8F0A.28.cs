public partial class F29A8F0A
{
	private void AC0EDD96()
	{
		// The first AE0693AA result is discarded; only the next one is stored into the slot read
		// from AD004B06.
		KB89A51C.AE0693AA();
		short slot = AD004B06.G3B02E80();
		PEAA23A2 value = KB89A51C.AE0693AA();
		KB89A51C.L89DBB34(slot, value);
		byte count = AD004B06.I0B8C49A();
		// The body runs before count is tested, so a count of 0 wraps to 255 and the loop runs 256
		// times; the two later loops behave the same.
		do
		{
			slot = AD004B06.G3B02E80();
			value = KB89A51C.HD0F6727(slot);
			KB89A51C.H80E5739(value.J12218AC());
			slot = AD004B06.G3B02E80();
			value = KB89A51C.HD0F6727(slot);
			PEAA23A2 copy = value.J12218AC();
			// ~a & ~b equals ~(a | b): for 5 and 3, 5 | 3 is 7 and the result is -8.
			int left = ~KB89A51C.AE0693AA().IBBB3532();
			int right = ~copy.IBBB3532();
			KB89A51C.H80E5739(new BF3E65B1(left & right));
			count--;
		}
		while (count != 0);
		PEAA23A2 top = KB89A51C.AE0693AA();
		int lower = ~KB89A51C.AE0693AA().IBBB3532();
		int upper = ~top.IBBB3532();
		KB89A51C.H80E5739(new BF3E65B1(lower & upper));
		count = AD004B06.I0B8C49A();
		do
		{
			slot = AD004B06.G3B02E80();
			value = KB89A51C.HD0F6727(slot);
			KB89A51C.H80E5739(value.J12218AC());
			count--;
		}
		while (count != 0);
		count = AD004B06.I0B8C49A();
		do
		{
			PEAA23A2 last = KB89A51C.AE0693AA();
			int left = ~KB89A51C.AE0693AA().IBBB3532();
			int right = ~last.IBBB3532();
			KB89A51C.H80E5739(new BF3E65B1(left & right));
			count--;
		}
		while (count != 0);
		slot = AD004B06.G3B02E80();
		value = KB89A51C.AE0693AA();
		KB89A51C.L89DBB34(slot, value);
		KB89A51C.AE0693AA();
		// This read uses a fixed argument of -1, not an operand from AD004B06.
		value = KB89A51C.HD0F6727(-1);
		KB89A51C.H80E5739(value.J12218AC());
	}

	private void JABF1AB6()
	{
		PEAA23A2 first = KB89A51C.AE0693AA();
		long second = KB89A51C.AE0693AA().I70C8989();
		long firstValue = first.I70C8989();
		int result = 0;
		// Equal values give 807950112, a second value below the first gives -1146601709, and a
		// greater one leaves 0.
		if (second == firstValue)
		{
			result = 807950112;
		}
		else if (second < firstValue)
		{
			result = -1146601709;
		}
		KB89A51C.H80E5739(new BF3E65B1(result));
	}
}
