
public partial class F29A8F0A
{
	private void O38D6D21()
	{
		long value = AD004B06.ND2DF61F();
		KB89A51C.H80E5739(new G430389D(value));

		short register = AD004B06.IA839A2A();
		PEAA23A2 entry = KB89A51C.HD0F6727(register);
		PEAA23A2 copy = entry.J12218AC();
		// This computes NAND, because ~a | ~b equals ~(a & b).
		value = ~KB89A51C.AE0693AA().I70C8989();
		long other = ~copy.I70C8989();
		KB89A51C.H80E5739(new G430389D(value | other));

		byte count = AD004B06.MC8B1930();
		// The body runs before the count is tested, so a count of 0 wraps to 255 and runs 256
		// times rather than none.
		do
		{
			register = AD004B06.IA839A2A();
			entry = KB89A51C.HD0F6727(register);
			KB89A51C.H80E5739(entry.J12218AC());
			count--;
		}
		while (count != 0);

		count = AD004B06.MC8B1930();
		// Each pass combines the top two values with NOR, because ~a & ~b equals ~(a | b). For
		// example, 0b1100 and 0b1010 give ~0b1110.
		do
		{
			PEAA23A2 top = KB89A51C.AE0693AA();
			other = ~KB89A51C.AE0693AA().I70C8989();
			value = ~top.I70C8989();
			KB89A51C.H80E5739(new G430389D(other & value));
			count--;
		}
		while (count != 0);

		register = AD004B06.IA839A2A();
		entry = KB89A51C.AE0693AA();
		KB89A51C.L89DBB34(register, entry);

		// Register -1 is a fixed slot. It is read here before it is overwritten later on.
		register = -1;
		entry = KB89A51C.HD0F6727(register);
		copy = entry.J12218AC();
		value = ~KB89A51C.AE0693AA().I70C8989();
		other = ~copy.I70C8989();
		KB89A51C.H80E5739(new G430389D(value & other));

		count = AD004B06.MC8B1930();
		do
		{
			register = AD004B06.IA839A2A();
			entry = KB89A51C.HD0F6727(register);
			KB89A51C.H80E5739(entry.J12218AC());
			count--;
		}
		while (count != 0);

		count = AD004B06.MC8B1930();
		do
		{
			PEAA23A2 top = KB89A51C.AE0693AA();
			value = ~KB89A51C.AE0693AA().I70C8989();
			other = ~top.I70C8989();
			KB89A51C.H80E5739(new G430389D(value | other));
			count--;
		}
		while (count != 0);

		register = -1;
		entry = KB89A51C.AE0693AA();
		KB89A51C.L89DBB34(register, entry);

		register = 0;
		entry = KB89A51C.HD0F6727(register);
		KB89A51C.H80E5739(entry.J12218AC());

		register = -2;
		entry = KB89A51C.HD0F6727(register);
		KB89A51C.H80E5739(entry.J12218AC());
	}
}
