/*
 * Implements IAppIdentity with a data path that can be set only at initialization.
 */
namespace DorvoZa.Identity
{
	public class MachineIdentity : IAppIdentity
	{
		public string DataPath { get; init; }
	}
}
