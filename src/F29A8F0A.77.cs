public partial class F29A8F0A
{
	private void M0AE5C9B()
	{
		short slot = -1;
		F29A8F0A.PEAA23A2 value = this.KB89A51C.AE0693AA();
		this.KB89A51C.L89DBB34(slot, value);
		byte operand = this.AD004B06.K6333086();
		F29A8F0A.PEAA23A2 shiftCount = new F29A8F0A.LFA9FE92(operand);
		uint bits = this.KB89A51C.AE0693AA().C52F8EA1();
		int count = shiftCount.IBBB3532();
		// Masking with 31 keeps the shift in the range 0 to 31, so a count of 33 shifts by 1. The
		// >>> operator fills with zeros even though the operand is cast to int.
		F29A8F0A.PEAA23A2 shifted = new F29A8F0A.BF3E65B1((int)bits >>> (count & 31));
		int left = this.KB89A51C.AE0693AA().IBBB3532();
		int right = shifted.IBBB3532();
		// In an unchecked context the int sum wraps on overflow rather than throwing.
		this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + right));
		byte one = 1;
		this.KB89A51C.H80E5739(new F29A8F0A.LFA9FE92(one));
		slot = this.AD004B06.K42FE93E();
		value = this.KB89A51C.HD0F6727(slot);
		this.KB89A51C.H80E5739(value.J12218AC());
	}

	private void AA3C5623()
	{
		this.KB89A51C.AE0693AA();
		byte count = this.AD004B06.K6333086();
		short slot;
		int operand;
		do
		{
			slot = this.AD004B06.K42FE93E();
			F29A8F0A.PEAA23A2 local = this.KB89A51C.HD0F6727(slot);
			this.KB89A51C.H80E5739(local.J12218AC());
			operand = this.AD004B06.I0B3001D();
			this.KB89A51C.H80E5739(new F29A8F0A.D6292AA6(this.I6BBFA37(operand)));
			count--;
		}
		while (count != 0);
		F29A8F0A.PEAA23A2 target = this.KB89A51C.AE0693AA();
		F29A8F0A.PEAA23A2 source = this.KB89A51C.AE0693AA();
		F29A8F0A.PEAA23A2 pair = new F29A8F0A.G22973B1(target.O49ED917(), source);
		F29A8F0A.PEAA23A2 argument = this.KB89A51C.AE0693AA();
		pair.HCA004A9(argument);
		this.KB89A51C.AE0693AA();
		slot = 3;
		F29A8F0A.PEAA23A2 stored = this.KB89A51C.HD0F6727(slot);
		this.KB89A51C.H80E5739(stored.J12218AC());
		operand = this.AD004B06.I0B3001D();
		this.KB89A51C.H80E5739(new F29A8F0A.D6292AA6(this.I6BBFA37(operand)));
	}

	private void EDAD6AAB()
	{
		F29A8F0A.PEAA23A2 right = this.KB89A51C.AE0693AA();
		int left = this.KB89A51C.AE0693AA().IBBB3532();
		int rightValue = right.IBBB3532();
		this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left + rightValue));
		short index = this.AD004B06.F31E7C28();
		F29A8F0A.PEAA23A2 local = this.KB89A51C.HD0F6727(index).J12218AC();
		int notSum = ~this.KB89A51C.AE0693AA().IBBB3532();
		int notLocal = ~local.IBBB3532();
		// ~a | ~b equals ~(a & b), so this pushes the NAND of the sum and the slot value.
		this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(notSum | notLocal));
		index = -1;
		F29A8F0A.PEAA23A2 top = this.KB89A51C.HD0F6727(index).J12218AC();
		F29A8F0A.PEAA23A2 constant = new F29A8F0A.BF3E65B1(this.AD004B06.NF36CCA6());
		int topValue = top.IBBB3532();
		int constantValue = constant.IBBB3532();
		F29A8F0A.PEAA23A2 offset = new F29A8F0A.BF3E65B1(topValue + constantValue);
		int first = ~this.KB89A51C.AE0693AA().IBBB3532();
		int second = ~offset.IBBB3532();
		// ~a & ~b equals ~(a | b), so this pushes the NOR of the popped value and the offset.
		this.KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(first & second));
	}
}
