namespace DorvoZa.Identity.Models;

/// <summary>
/// Where the Okta membership client signs in and what it keeps (the client id and the addresses are
/// placeholders until set).
/// </summary>
public static class Credentials
{
    public static string OktaAuthority { get; set; } = "https://<okta-domain>/oauth2/default";
    public static string OktaClientId { get; set; } = "<okta-client-id>";
    public static string OktaScope { get; set; } = "openid profile email offline_access";
    public static string RefreshPath { get; set; } = "/v1/token";
    public static string LogoutPath { get; set; } = "/v1/revoke";
    public static string MembershipShopUrl { get; set; } = "https://<membership-shop>";
    public static string MembershipsUrl { get; set; } = "https://<membership-api>/memberships";
    public static string MembershipDataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "memberships.json");
}
