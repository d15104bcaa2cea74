/*
 * Implements IAppIdentity with a data path fixed once the object is initialized.
 */
namespace DorvoZa.Identity
{
	public class PasswordIdentity : IAppIdentity
	{
		public string DataPath { get; init; }
	}
}
