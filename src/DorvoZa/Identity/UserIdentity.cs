/*
 * Declares a memberless identity class that does not implement IAppIdentity.
 */
namespace DorvoZa.Identity
{
	public class UserIdentity
	{
		
	}
}
