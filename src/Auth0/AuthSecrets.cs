namespace Auth0;

/// <summary>
/// The tenant the global AuthenticationService signs in at. The values are placeholders: a host sets
/// the real tenant (realm URL, client id) before it builds the service.
/// </summary>
public static class AuthSecrets
{
    public static string AUTH0_REALM_URL = "https://YOUR_TENANT.auth0.com";
    public static string AUTH0_CLIENT_ID = "YOUR_CLIENT_ID";
    public static string AUTH0_SCOPE = "openid profile email offline_access";
}
