using Duende.IdentityModel.OidcClient;

namespace SYSAFEN.Identity.Service.Util;

public static class HttpExtensions
{
    /// <summary>
    /// The OidcClient library's name and version, e.g. "Duende.IdentityModel.OidcClient/7.1.1.0".
    /// </summary>
    public static readonly string DefaultUserAgent =
        $"{typeof(OidcClient).Assembly.GetName().Name}/{typeof(OidcClient).Assembly.GetName().Version}";
}
