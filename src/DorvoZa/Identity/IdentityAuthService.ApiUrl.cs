namespace DorvoZa.Identity;

public partial class IdentityAuthService
{
    /// <summary>The DorvoZa API (Identity/Login, api/forum/*), from DORVOZA_FORUM_API_URL.</summary>
    public static string ApiUrl => Environment.GetEnvironmentVariable("DORVOZA_FORUM_API_URL") ?? "";
}
