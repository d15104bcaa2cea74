using DorvoZa.Identity.Client;

namespace DorvoZa.Identity;

public static partial class ourService
{
    // Address of the back end service (MeldaRen_DevApiUrl in development, see ClientAuthenticationSettings).
    public static string MS => ClientAuthenticationSettings.UrlAddress;
}
