using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Core.Identity;

/// <summary>A browser that carries out the interactive part of a login.</summary>
public interface ILoginBrowser : IBrowser
{
}
