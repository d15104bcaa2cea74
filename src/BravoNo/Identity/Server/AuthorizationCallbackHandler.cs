/*
 * Runs a one-shot local HTTP listener on the OAuth redirect address and turns the first browser
 * request into a Token holding either the code or the error query value.
 * WaitForAuthorizationCodeAsync adds the prefix, starts listening, waits for one request, reads
 * its query, sends a short HTML reply, then calls StopListening. StopListening does nothing when
 * the listener is not running.
 */
using System.Net;
using System.Text;
using Microsoft.Extensions.Logging;

namespace BravoNo.Identity.Server;

public class AuthorizationCallbackHandler
{
    private readonly HttpListener _listener;
    private readonly ILogger<AuthorizationCallbackHandler> _logger;

    public AuthorizationCallbackHandler(ILogger<AuthorizationCallbackHandler> logger)
    {
        _listener = new HttpListener();
        _logger = logger;
    }

    public async Task<Token?> WaitForAuthorizationCodeAsync(string redirectUri)
    {
        if (redirectUri == null) throw new ArgumentNullException(nameof(redirectUri));
        
        // Each read of OK yields a fresh value with empty strings, so a field left empty means
        // that parameter never arrived.
        var token = Token.OK;

        // HttpListener prefixes must end with a slash, so one is appended to the redirect address.
        _listener.Prefixes.Add($"{redirectUri}/");
        _listener.Start();

        _logger.LogInformation("Waiting for authorization through {redirectUri}", redirectUri);
        // Only this first request is handled; the listener is stopped once it has been answered.
        HttpListenerContext context = await _listener.GetContextAsync();

        var request = context.Request;
        var queryString = request.QueryString;
        var successParams = queryString.GetValues(TokenNames.Code);
        var failParams = queryString.GetValues(TokenNames.Error);

        // If the query has neither code nor error, both fields stay empty.
        if (successParams != null)
        {
            token.Code = successParams.FirstOrDefault() ?? "Not found";
            _logger.LogInformation("Code received from authorization server");
        }
        else if (failParams != null)
        {
            token.Error = failParams.FirstOrDefault() ?? "Not found";
            _logger.LogError("Error received from authorization server");
        }
        var response = context.Response;

        const string responseString = "<html><head>This browser is now authorized. You can close it and return to the application</head></html>";
        var buffer = Encoding.UTF8.GetBytes(responseString);
        response.ContentLength64 = buffer.Length;
        // Disposing the output stream ends the response, so the browser gets the page before the
        // listener stops.
        await using (var responseOutput = response.OutputStream)
        {
            await responseOutput.WriteAsync(buffer);
            _logger.LogDebug("Authorization end. Server responded");
        }
        StopListening();
        
        return token;
    }

    public void StopListening()
    {
        if (_listener.IsListening)
        {
            _listener.Stop();
            _logger.LogDebug("Listening stopped");
        }
    }
}
