/*
 * Runs an interactive Auth0 login from a console program using the OidcClient authorization-code
 * flow with PKCE. Main reads the client secret from the AuthClientSecret environment variable and
 * builds a PKCE object, whose Auth0ClientConfig is filled from Auth0Constants. It then awaits
 * LoginAsync, which hands the browser step to a WindowsBrowser instance and wraps the returned
 * access token in an AccessTokenResult. Login errors the provider reports are printed and yield
 * null, while thrown exceptions reach Main, which prints them and sets exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Results;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity
{
  public static class Program
  {
    public static async Task Main(string[] args)
    {
      string clientSecret;

      // GetEnvironmentVariable returns null when the variable is unset, and that null is passed on
      // unchanged as the client secret.
      clientSecret = Environment.GetEnvironmentVariable("AuthClientSecret");

      try
      {
        var logic = new PKCE(clientSecret);

        // The result is null when the login reported an error instead of throwing.
        AccessTokenResult tokenResult = await logic.LoginAsync();
      }
      catch (Exception e)
      {
        Console.Error.WriteLine($"==> {e}");
        // Setting ExitCode rather than rethrowing lets Main return normally while the process
        // still ends with code 1.
        Environment.ExitCode = 1;
      }
    }
  }

  /// <summary>
  /// Implements PKCE. Creates an OidcClient that is used to invoke the LoginAsync method which works as follows:
  /// 1. starts a local web server to receive the authentication response
  /// 2. starts a url that the user then needs to open in their web browser
  /// 3. the user is responsible to then complete the challenge
  /// </summary>
  public class PKCE
  {
    readonly Auth0ClientConfig Config;

    public PKCE(string clientSecret)
    {
      // CallbackUrl and Scope are not set here, so they keep the defaults from Auth0ClientConfig's
      // property initializers.
      Config = new Auth0ClientConfig()
      {
        Domain = Auth0Constants.AUTH0_DOMAIN,
        Audience = Auth0Constants.AUTH0_AUDIENCE,
        ClientId = Auth0Constants.AUTH0_CLIENT_ID,
        ClientSecret = clientSecret,
        GitHubClientId = Auth0Constants.GITHUB_CLIENT_ID,
      };
    }

    public async Task<AccessTokenResult> LoginAsync()
    {
      // Turning off issuer-name validation lets discovery succeed even when the issuer in the
      // discovery document differs from this Authority string.
      OidcClientOptions oidcClientOptions = new OidcClientOptions
      {
        Authority = $"https://{Config.Domain}",
        ClientId = Config.ClientId,
        ClientSecret = Config.ClientSecret,
        Scope = "openid profile",
        RedirectUri = Config.CallbackUrl,
        Browser = new WindowsBrowser(),
        Policy = new Policy()
        {
          Discovery = new DiscoveryPolicy
          {
            ValidateIssuerName = false
          }
        }
      };


      OidcClient client = new OidcClient(oidcClientOptions);
      AuthorizeState state = await client.PrepareLoginAsync();

      // These are added to the front-channel authorize request: audience names the API the access
      // token is for, and prompt=consent asks the provider to show the consent screen.
      Dictionary<string, string>? additionalParameters = new Dictionary<string, string>
      {
        { "audience", Config.Audience },
        { "prompt", "consent" }
      };

      var loginResult = await client.LoginAsync(new LoginRequest()
      {
        FrontChannelExtraParameters = new Parameters(additionalParameters)
      });

      if (loginResult.IsError)
      {
        Console.WriteLine($"==> {loginResult.Error}");
        return null;
      }

      return new AccessTokenResult
      {
        AccessToken = loginResult.AccessToken
      };
    }
  }

  /// <summary>
  /// Property initializers supply the loopback callback, the scope and the audience, so a bare
  /// instance is already usable with those values.
  /// </summary>
  public class Auth0ClientConfig
  {
    public string? Domain { get; set; }
    public string? ClientId { get; set; }
    public string? ClientSecret { get; set; }
    public string? CallbackUrl { get; set; } = Auth0Constants.CALLBACK_URL;
    public string? Scope { get; set; } = Auth0Constants.OPEN_ID_SCOPE;
    public string? Audience { get; set; } = Auth0Constants.AUTH0_AUDIENCE;
    public string? GitHubClientId { get; set; }
  }

  public class AccessTokenResult
  {
    public string? AccessToken { get; set; }
  }

  public class Auth0Constants
  {
    public const string AUTH0_DOMAIN = "auth-tenant.example";
    public const string AUTH0_CLIENT_ID = "YOUR_AUTH0_CLIENT_ID";
    public const string AUTH0_AUDIENCE = "https://api.example/audience";
    public const string OPEN_ID_SCOPE = "openid profile";
    public const string CALLBACK_URL = "http://127.0.0.1:8081";
    public const string GITHUB_CLIENT_ID = "YOUR_GITHUB_CLIENT_ID";
  }
}
