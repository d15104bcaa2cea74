namespace DorvoZa.SimHub.Identity.Client;

/// <summary>What both SimHub authentication services offer: the tokens they hold.</summary>
public interface IDorvoZaAuthenticationService
{
    string CachedAccessToken { get; }
    string CachedRefreshToken { get; }
}
