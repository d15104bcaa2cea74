using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using DorvoZa.Identity.Client.Credentials;

namespace DorvoZa.Identity.Client;

/// <summary>
/// ClientApp provides secure authentication using the Authorization Code flow with PKCE
/// This is the industry-standard secure method for authenticating in desktop/console applications
/// NO credentials required - users authenticate through browser with Titanium AS password
/// 
/// Benefits:
/// - Username/password entered on Titanium AS server (most secure)
/// - Supports MFA policies
/// - Single Sign-On (SSO) support
/// - Standards-compliant (RFC 7636 PKCE)
/// - No client secrets exposed
/// - No bearer tokens in console output
/// </summary>
internal partial class ClientApp
{
  #region [Interface]

  public async Task BootAsync(string[] args)
  {
    // Authenticate: User provides username and password through modal dialog
    _logger.AuthenticationStarted();
    await AuthenticateAsync();
  }

  #endregion

  #region [Functions]

  /// <summary>
  /// Every failure is logged here and never rethrown, so callers of BootAsync never see an
  /// exception from authentication.
  /// </summary>
  private async Task AuthenticateAsync()
  {
    _logger.AuthenticationDialogOpened();

    try
    {
      // Step 1: Get user and password credentials via modal dialog
      var openIdOptions = await _credentialService.GetUserCredentialsAsync();

      // Step 2: OidcClient discovers endpoints, generates PKCE, launches browser/server
      var openIdState = await _oidcClient.LoginAsync(new LoginRequest
      {
        FrontChannelExtraParameters = new Parameters
        {
          // Pre-fill username in login form if provided
          { "login_hint", openIdOptions.Username },

          // Pass password for Resource Owner Password Grant (ROPC)
          // NOTE: This is a non-standard OIDC extension - use carefully
          // Only use if your Titanium AS supports this parameter
          { "password", openIdOptions.Password },

          // Disable consent prompt for servers that support it
          { "prompt", "none" }, // Alternative: "consent" to show consent screen
        }
      });
      _logger.AuthenticationResultReceived();

      // Step 3: Check for authentication errors
      if (openIdState.IsError)
      {
        _logger.AuthenticationError(openIdState.Error, openIdState.ErrorDescription);
        // The token response is not read on an error result; returning here still runs the finally
        // block.
        return;
      }

      // Step 4: Success! Display user info
      _logger.AuthenticationSuccessful(openIdState.User?.Identity?.Name ?? "Unknown");

      // Only expiry, type and scope are logged; the token strings themselves never reach the
      // logger.
      var openIdResult = openIdState.TokenResponse;
      _logger.AuthenticationDetails(new
      {
        ExpiresIn = openIdResult.ExpiresIn,
        TokenType = openIdResult.TokenType,
        Scope = openIdResult.Scope
      });
    }
    catch (HttpRequestException ex)
    {
      _logger.NetworkError(ex.Message);
    }
    catch (InvalidOperationException ex)
    {
      // An InvalidOperationException from the dialog or login is reported as a user cancellation.
      _logger.AuthenticationCanceled(ex.Message);
    }
    catch (Exception ex)
    {
      // The general handler must stay last; C# rejects a more specific catch placed after it.
      _logger.UnexpectedError(ex, ex.Message);
    }
    finally
    {
      // This runs on every path, including the early return and each catch.
      _logger.ApplicationExiting();
    }
  }

  #endregion

}
