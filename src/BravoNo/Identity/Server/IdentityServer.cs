/*
 * Runs an OIDC login through a local redirect listener. It prepares the login state, waits for the
 * callback, rebuilds the callback query from the received values, and passes it with the saved
 * state to the OIDC client for validation and token exchange.
 */
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;

namespace BravoNo.Identity.Server;

public class IdentityServer
{
    private readonly AuthorizationCallbackHandler _callbackHandler;
    private readonly OidcClient _oidcClient;
    private readonly ILogger<IdentityServer> _logger;

    public IdentityServer(AuthorizationCallbackHandler callbackHandler, OidcClient oidcClient, ILogger<IdentityServer> logger)
    {
        _callbackHandler = callbackHandler;
        _oidcClient = oidcClient;
        _logger = logger;
    }
    
    public async Task<LoginResult?> AuthorizeAsync()
    {
        var state = await _oidcClient.PrepareLoginAsync();

        _logger.LogDebug("Waiting for authorization from remote server. URL: {url}", state.StartUrl);
        var token = await _callbackHandler.WaitForAuthorizationCodeAsync(_oidcClient.Options.RedirectUri);
        
        _logger.LogInformation("Authorized");

        var parameters = new Parameters();

        // A null Token or an empty field skips that parameter, so only values that actually
        // arrived are sent on.
        if (!string.IsNullOrEmpty(token?.Code))
        {
            parameters.Add(TokenNames.Code, token.Value.Code);
        }
        if (!string.IsNullOrEmpty(token?.Error))
        {
            parameters.Add(TokenNames.Error, token.Value.Error);
        }
        // The state from PrepareLoginAsync is added to the rebuilt query so ProcessResponseAsync
        // can match the response to this login.
        parameters.Add(TokenNames.State, state.State);

        // Values are escaped and joined into a query string, for example code "a b" and state
        // "xyz" give "?code=a%20b&state=xyz".
        var data = "?" + string.Join("&", parameters.Select(p => $"{p.Key}={Uri.EscapeDataString(p.Value ?? string.Empty)}"));
        
        var result = await _oidcClient.ProcessResponseAsync(data, state);
        _logger.LogDebug("Processing response");

        return result;
    }
}
