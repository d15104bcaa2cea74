namespace DorvoZa.Core.Identity;

public interface IIdentityProvider
{
    Task<bool> TryLogin();
}
