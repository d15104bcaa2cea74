/*
 * Implements IAppIdentity with a data path that can be set only when the object is created.
 */
namespace DorvoZa.Identity
{
	public class EntraIdIdentity : IAppIdentity
	{
		public string DataPath { get; init; }
	}
}
