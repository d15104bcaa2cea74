public partial class F29A8F0A
{
	private void D6B73B20()
	{
		PEAA23A2 first = KB89A51C.AE0693AA();
		PEAA23A2 second = KB89A51C.AE0693AA();
		PEAA23A2 stored = second.A681AA88((System.Type)first.O49ED917());
		short slot = AD004B06.F31E7C28();
		KB89A51C.L89DBB34(slot, stored);
		byte size = AD004B06.P125C2B0();
		PEAA23A2 sizeValue = new LFA9FE92(size);
		int token = AD004B06.NF36CCA6();
		PEAA23A2 resolved = new D6292AA6(I6BBFA37(token));
		// The size byte is converted to the type resolved from the token, not to the type taken
		// from the stack.
		PEAA23A2 converted = sizeValue.A681AA88((System.Type)resolved.O49ED917());
		slot = AD004B06.F31E7C28();
		KB89A51C.L89DBB34(slot, converted);
		short index = -1;
		PEAA23A2 loaded = KB89A51C.HD0F6727(index);
		PEAA23A2 copy = loaded.J12218AC();
		byte count = 3;
		PEAA23A2 countValue = new LFA9FE92(count);
		PEAA23A2 combined = new F02C610C(copy.O49ED917(), countValue.IBBB3532());
		KB89A51C.H80E5739(combined.AC13D431());
	}

	private void D6257009()
	{
		int operand = AD004B06.O0096E95();
		PEAA23A2 operandValue = new BF3E65B1(operand);
		int left = ~KB89A51C.AE0693AA().IBBB3532();
		int right = ~operandValue.IBBB3532();
		// By De Morgan's law this is ~(top & operand), a NAND. For example, top 6 and operand 3
		// push ~2, which is -3.
		KB89A51C.H80E5739(new BF3E65B1(left | right));
		short index = AD004B06.G3B02E80();
		PEAA23A2 item = KB89A51C.HD0F6727(index);
		KB89A51C.H80E5739(item.J12218AC());
	}

	private void M887A6A2()
	{
		PEAA23A2 first = KB89A51C.AE0693AA();
		long left = ~KB89A51C.AE0693AA().I70C8989();
		long right = ~first.I70C8989();
		// This holds ~(a & b) of the top two values. Because NAND is symmetric, the pop order does
		// not change it.
		PEAA23A2 combined = new G430389D(left | right);
		left = KB89A51C.AE0693AA().I70C8989();
		right = combined.I70C8989();
		KB89A51C.H80E5739(new G430389D(left + right));
		short index = -1;
		PEAA23A2 item = KB89A51C.HD0F6727(index);
		PEAA23A2 copy = item.J12218AC();
		right = ~KB89A51C.AE0693AA().I70C8989();
		left = ~copy.I70C8989();
		// By De Morgan's law this is ~(x | y), a NOR of the popped value and the copy of slot -1.
		KB89A51C.H80E5739(new G430389D(right & left));
		index = AD004B06.J72AFA1E();
		item = KB89A51C.HD0F6727(index);
		KB89A51C.H80E5739(item.J12218AC());
		left = AD004B06.O0BB4A92();
		KB89A51C.H80E5739(new G430389D(left));
	}
}
