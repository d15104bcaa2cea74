namespace DorvoZa.Identity.Services;

/// <summary>
/// The application AuthenticationApi signs in as. Authority is the address of the discovery
/// document itself.
/// </summary>
public static class AuthenticationApplication
{
    public static string Authority { get; set; } = "https://auth.dorvoza.com/.well-known/openid-configuration";
    public static string Scopes { get; set; } = "openid profile offline_access";
    public static string ClientId { get; set; } = "dorvoza.desktop";
    public static string? ClientSecret { get; set; }
}
