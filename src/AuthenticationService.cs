/*
 * Drives an interactive OpenID Connect login through the system browser and hands the resulting
 * access, identity and refresh tokens to JwtManager for storage, while logout only deletes that
 * stored copy. The OIDC client is built once in the constructor from the callback URL, and every
 * LoginAsync call reuses it. Registration goes through the injected HttpClient instead: it sends
 * an email read from the console and the given password to an endpoint under the realm URL, then
 * reads back a boolean.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;
using Auth0;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using SystemBrowser = IdentityModel.OidcClient.HttpListener.DefaultSystemBrowser;

public class AuthenticationService
{
    private readonly HttpClient _httpClient;
    private readonly OidcClient _auth0Client;
    private readonly JwtManager _jwtManager;
    private readonly HttpListener _httpListener;

    public AuthenticationService(HttpClient httpClient, JwtManager jwtManager, HttpListener httpListener, Uri callbackUrl)
    {
        _httpClient = httpClient;
        _jwtManager = jwtManager;
        _httpListener = httpListener;
        _auth0Client = BuildOidcClient(callbackUrl);
    }

    /// <summary>
    /// The discovery policy checks the issuer name against the same authority, and the two Require
    /// settings make login fail unless the identity token is signed and carries an access-token
    /// hash; client credentials go in the POST body, not a header.
    /// </summary>
    private OidcClient BuildOidcClient(Uri callbackUrl)
    { 
        // create an instance of OidcClient with PKCE enabled.
        var options = new OidcClientOptions
        {
            Authority = AuthSecrets.AUTH0_REALM_URL,
            ClientId = AuthSecrets.AUTH0_CLIENT_ID,
            Scope = AuthSecrets.AUTH0_SCOPE,
            RedirectUri = callbackUrl.ToString(),
            Browser = new SystemBrowser(),
            TokenClientCredentialStyle = Duende.IdentityModel.Client.ClientCredentialStyle.PostBody,
            IdentityTokenValidator = new AuthServer.ClientBootstrap.JwtIdentityTokenValidator(),
            Policy = new Policy {
                Discovery = new DiscoveryPolicy {
                    Authority = AuthSecrets.AUTH0_REALM_URL,
                    ValidateIssuerName = true,
                },
                RequireAccessTokenHash = true,
            }
        };
        options.Policy.RequireIdentityTokenSignature = true;

        return new OidcClient(options);
    }
    public async Task<bool> LoginAsync() {
        var result = await _auth0Client.LoginAsync();
    // On error nothing is saved or cleared, so tokens from an earlier session stay on disk.
    if (result.IsError) {
        Console.WriteLine($"Authorization error result: {result.Error}");
        return false;
    }

    await _jwtManager.SaveTokensAsync(result.AccessToken, result.IdentityToken, result.RefreshToken);

    return true;
    }

    // Logout
    public void Logout()
    {
        _jwtManager.ClearTokens();
    }

    public bool TestIfInitialBootstrapRequired() {
        return false;
    }

    // register with auth0
    public async Task<bool> Auth0Register(string registrationPassword) {
        var email = Console.In.ReadLine();

        var registerBearerKey = AuthSecrets.AUTH0_REALM_URL + $"/signin-on-windows/{Uri.EscapeDataString(email ?? "")}/{Uri.EscapeDataString(registrationPassword ?? "")}";
        var result = await _httpClient.GetAsync(registerBearerKey);

        // The status code is not checked, and Convert.ToBoolean accepts only "True" or "False" in
        // any case, so any other body, such as an error page, throws FormatException.
        return Convert.ToBoolean(await result.Content.ReadAsStringAsync());
    }

    public bool TestIfUserSystemRequired()
    {
        return false;

    }
}
