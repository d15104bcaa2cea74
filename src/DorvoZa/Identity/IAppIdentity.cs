/*
 * Contract for identity types that expose a read-only data path string.
 */
namespace DorvoZa.Identity
{
	public interface IAppIdentity
	{
		string DataPath { get; }
	}
}
