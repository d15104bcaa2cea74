namespace DorvoZa.Identity;

/// <summary>
/// Client-side figures for talking to the OIDC service provider.
/// </summary>
public static class OidcServiceProviderClientMetadata
{
    /// <summary>How long a round trip to the provider may take.</summary>
    public static TimeSpan NetworkPingTimeout { get; } = TimeSpan.FromSeconds(30);
}
