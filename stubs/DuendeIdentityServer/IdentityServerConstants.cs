// Stands in for Duende.IdentityServer (paid licence, not used): the standard scope names.
namespace Duende.IdentityServer;

public static class IdentityServerConstants
{
    public static class StandardScopes
    {
        public const string OpenId = "openid";
        public const string Profile = "profile";
        public const string Email = "email";
        public const string OfflineAccess = "offline_access";
    }
}
