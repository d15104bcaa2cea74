using System;


public partial class F29A8F0A
{
	public object K8A8CC85(object argument, int entryOffset)
	{
		AD004B06.L70CAE95(entryOffset);
		KB89A51C.H80E5739(new D6292AA6(argument));
		object result;
		try
		{
			while (true)
			{
				try
				{
					L2366F87[AD004B06.G0B13DBD()].Invoke(this);
					if (AD004B06.K13F9C17())
					{
						break;
					}
				}
				catch (Exception ex)
				{
					if (AD004B06.K22F219E() == null)
					{
						P1386AA9.L70CAE95(ex);
					}
					// The failed step's working state is cleared before resuming, so the recovery
					// step starts from a fresh state.
					KB89A51C.P3891EBA();
					AD004B06.L70CAE95(P1386AA9.J5AD6D19());
				}
			}
			result = KB89A51C.AE0693AA().O49ED917();
		}
		finally
		{
			// Runs on both normal return and escaping exceptions, so cleanup happens even when the
			// loop throws.
			KB89A51C.IA264508();
			M23DCE17.BA2E9881();
		}
		return result;
	}
}
