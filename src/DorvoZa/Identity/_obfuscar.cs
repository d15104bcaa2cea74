	public partial class F29A8F0A
	{
		/// <summary>
		/// Calls NF36CCA6 three times. The results are bound in turn to an index, a constant and a
		/// second index, so the calls must stay in this order. The first local is passed to
		/// H80E5739, and the constant is written through an E189C284 built from the second local.
		/// </summary>
		private void LoadLocalAndStoreConstant()
		{
			int index = AD004B06.NF36CCA6();
			KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(index)));
			int constant = AD004B06.NF36CCA6();
			F29A8F0A.PEAA23A2 value = new F29A8F0A.BF3E65B1(constant);
			index = AD004B06.NF36CCA6();
			F29A8F0A.PEAA23A2 local = new F29A8F0A.D6292AA6(I6BBFA37(index));
			F29A8F0A.PEAA23A2 target = new F29A8F0A.E189C284(local.O49ED917(), this);
			target.HCA004A9(value);
		}

		private void CopySlot()
		{
			F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(9);
			F29A8F0A.PEAA23A2 value = slot.J12218AC();
			short index = AD004B06.FA8BB421();
			// The value taken from HD0F6727(9) is written back at an index read by FA8BB421.
			KB89A51C.L89DBB34(index, value);
		}

		private void ShiftRightThenNand()
		{
			F29A8F0A.PEAA23A2 shift = KB89A51C.AE0693AA();
			uint value = KB89A51C.AE0693AA().C52F8EA1();
			int count = shift.IBBB3532();
			// The `>>>` operator shifts with zero fill, and C# masks an int shift count to its low
			// five bits. For example, 0x80000000 shifted by 33 gives 0x40000000.
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)value >>> count));
			short offset = AD004B06.K42FE93E();
			F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(offset);
			F29A8F0A.PEAA23A2 operand = slot.J12218AC();
			// The expression ~a | ~b equals ~(a & b). For a=1100 and b=1010, this is ~1000.
			int left = ~KB89A51C.AE0693AA().IBBB3532();
			int right = ~operand.IBBB3532();
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
		}

		private void PushSlotsThenAddNorAndShift()
		{
			byte count = AD004B06.MC8B1930();
			// The do-while body runs at least once. If count starts at 0, the byte decrement wraps
			// it to 255, so the loop runs 256 times.
			do
			{
				short offset = AD004B06.IA839A2A();
				F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(offset);
				KB89A51C.H80E5739(slot.J12218AC());
				count--;
			}
			while (count != 0);
			F29A8F0A.PEAA23A2 addend = new F29A8F0A.BF3E65B1(AD004B06.H789B4B9());
			int left = KB89A51C.AE0693AA().IBBB3532();
			int right = addend.IBBB3532();
			F29A8F0A.PEAA23A2 sum = new F29A8F0A.BF3E65B1(left + right);
			int notTop = ~KB89A51C.AE0693AA().IBBB3532();
			int notSum = ~sum.IBBB3532();
			// The expression ~a & ~b equals ~(a | b).
			F29A8F0A.PEAA23A2 nor = new F29A8F0A.BF3E65B1(notTop & notSum);
			F29A8F0A.PEAA23A2 shift = new F29A8F0A.LFA9FE92(AD004B06.MC8B1930());
			uint value = nor.C52F8EA1();
			int shiftCount = shift.IBBB3532();
			// The & 31 matches the count masking that C# already applies.
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1((int)value >>> (shiftCount & 31)));
		}

		private void StoreAndLoadLocals()
		{
			int index = AD004B06.D7B97530();
			F29A8F0A.PEAA23A2 local = new F29A8F0A.D6292AA6(I6BBFA37(index));
			F29A8F0A.PEAA23A2 target = new F29A8F0A.E189C284(local.O49ED917(), this);
			target.HCA004A9(KB89A51C.AE0693AA());
			index = AD004B06.D7B97530();
			KB89A51C.H80E5739(new F29A8F0A.D6292AA6(I6BBFA37(index)));
			// The value from HD0F6727(-1) is kept in top and written to the third local.
			F29A8F0A.PEAA23A2 top = KB89A51C.HD0F6727(-1).J12218AC();
			index = AD004B06.D7B97530();
			local = new F29A8F0A.D6292AA6(I6BBFA37(index));
			target = new F29A8F0A.E189C284(local.O49ED917(), this);
			target.HCA004A9(top);
			index = AD004B06.D7B97530();
			local = new F29A8F0A.D6292AA6(I6BBFA37(index));
			target = new F29A8F0A.E189C284(local.O49ED917(), this);
			target.HCA004A9(KB89A51C.AE0693AA());
		}

		private void NandWithSlot()
		{
			// Applies the same NAND as ShiftRightThenNand, with the slot at fixed offset -4.
			F29A8F0A.PEAA23A2 slot = KB89A51C.HD0F6727(-4);
			F29A8F0A.PEAA23A2 operand = slot.J12218AC();
			int left = ~KB89A51C.AE0693AA().IBBB3532();
			int right = ~operand.IBBB3532();
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(left | right));
		}

		private void SetSlotAndReadOperand()
		{
			F29A8F0A.PEAA23A2 value = new F29A8F0A.LFA9FE92(0);
			// Writes an LFA9FE92 of zero at index 6 before H80E5739 receives the operand read by
			// MA8FE9B1.
			KB89A51C.L89DBB34(6, value);
			KB89A51C.H80E5739(new F29A8F0A.BF3E65B1(AD004B06.MA8FE9B1()));
		}
	}
