public partial class F29A8F0A
	{
		/// <summary>
		/// Reads three successive entries from KB89A51C through AE0693AA, adds their IBBB3532
		/// values, and hands the total to H80E5739 as a new BF3E65B1.
		/// </summary>
		private void F5A77D25()
		{
			PEAA23A2 topEntry = KB89A51C.AE0693AA();
			int secondValue = KB89A51C.AE0693AA().IBBB3532();
			int topValue = topEntry.IBBB3532();
			uint guard = 4260947663u;
			PEAA23A2 partialSum = default(PEAA23A2);
			if (2392016644u % guard * guard != 0u && (4294959891u & guard) != 0u)
			{
				partialSum = new BF3E65B1(secondValue + topValue);
			}
			// Third entry is added to the first two's sum.
			topValue = KB89A51C.AE0693AA().IBBB3532();
			secondValue = partialSum.IBBB3532();
			KB89A51C.H80E5739(new BF3E65B1(topValue + secondValue));
		}
	}
