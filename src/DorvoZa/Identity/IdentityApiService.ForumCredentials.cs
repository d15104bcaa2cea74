using DorvoZa.Data;

namespace DorvoZa.Identity;

public partial class IdentityApiService
{
    private static string OauthClientId => ForumApiToken.oauthClientId;
    private static string OauthClientSecret => ForumApiToken.oauthClientSecret;
    private static string OauthRedirectUri => ForumApiToken.oauthRedirectURI;
}
