/*
 * Query parameter names used to read the callback and to rebuild it for the OIDC client.
 */
namespace BravoNo.Identity.Server;

public static class TokenNames
{
    public static string Code => "code";
    public static string Error => "error";
    public static string GrantType => "grant_type";
    public static string State => "state";
}
