using System.Net.Http.Json;

namespace DorvoZa.Identity.DesktopApp;

/// <summary>
/// Server-side JWT forwarding middleware for multi-user desktop app environments.
/// Accepts JWT from X-WeldaNex-Auth-Token, X-WeldaNex-Auth-Token-Pipe, or Authorization: Bearer.
/// Forwards JWT to Central-Identity for server-side validation against end-user database.
/// Propagates verification headers (x-bb-verified, x-bb-account-verified, x-bb-instance-verified)
/// to internal endpoints so downstream services can filter data by verified identity.
/// </summary>
public class MultiUserAuthMiddleware
{
    private readonly RequestDelegate _next;
    private readonly HttpClient _httpClient;
    private readonly string _identityUrl;
    private readonly ILogger<MultiUserAuthMiddleware> _logger;

    /// <summary>
    /// identityUrl is joined as-is with "/api/auth/verify", so it should carry no trailing slash.
    /// </summary>
    public MultiUserAuthMiddleware(
        RequestDelegate next,
        ILoggerFactory loggerFactory,
        HttpClient httpClient,
        string identityUrl)
    {
        _next = next;
        _httpClient = httpClient;
        _identityUrl = identityUrl;
        _logger = loggerFactory.CreateLogger<MultiUserAuthMiddleware>();

        _logger.LogInformation("MultiUserAuthMiddleware initialized with Central-Identity URL: {Url}", identityUrl);
    }

    public async Task InvokeAsync(HttpContext context)
    {
        _logger.LogDebug("JWT FORWARDING: Received request for {Path}", context.Request.Path);

        // Verification headers may only be set by this middleware, never by the caller
        context.Request.Headers.Remove("x-bb-verified");
        context.Request.Headers.Remove("x-bb-account-verified");
        context.Request.Headers.Remove("x-bb-instance-verified");

        // Extract JWT from any header — X-WeldaNex-Auth-Token, X-WeldaNex-Auth-Token-Pipe,
        // or Authorization: Bearer all accepted for flexibility in multi-user desktop environments.
        string? jwt = null;
        var headerName = "";

        // Header mapping: explicit priority order — X-WeldaNex-Auth-Token (preferred), X-WeldaNex-Auth-Token-Pipe (gateway passthrough), Authorization: Bearer (standard)
        if (context.Request.Headers.TryGetValue("X-WeldaNex-Auth-Token", out var xWeldanexValues) && xWeldanexValues.Count > 0)
        {
            // StringValues.ToString joins repeated headers with commas, so a token sent twice has
            // four dots and is rejected.
            var headerValue = xWeldanexValues.ToString();
            _logger.LogDebug("JWT FORWARDING: X-WeldaNex-Auth-Token header present");
            // A value that is not three dot-separated parts is ignored, and the next header in
            // priority order is tried.
            if (headerValue.Length > 0 && headerValue.Count(c => c == '.') == 2)
            {
                jwt = headerValue;
                headerName = "X-WeldaNex-Auth-Token";
            }
        }

        // Header mapping: explicit priority order — X-WeldaNex-Auth-Token-Pipe is the gateway passthrough header
        if (jwt == null && context.Request.Headers.TryGetValue("X-WeldaNex-Auth-Token-Pipe", out var xWeldanexPipeValues) && xWeldanexPipeValues.Count > 0)
        {
            var headerValue = xWeldanexPipeValues.ToString();
            _logger.LogDebug("JWT FORWARDING: X-WeldaNex-Auth-Token-Pipe header present");
            if (headerValue.Length > 0 && headerValue.Count(c => c == '.') == 2)
            {
                jwt = headerValue;
                headerName = "X-WeldaNex-Auth-Token-Pipe";
            }
        }

        if (jwt == null && context.Request.Headers.TryGetValue("Authorization", out var authValues) && authValues.Count > 0)
        {
            var headerValue = authValues.ToString();
            _logger.LogDebug("JWT FORWARDING: Authorization header present");
            // The prefix match ignores case; the token is whatever follows the seven characters of
            // "Bearer ", trimmed.
            if (headerValue.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
            {
                var token = headerValue.Substring(7).Trim();
                if (token.Length > 0 && token.Count(c => c == '.') == 2)
                {
                    jwt = token;
                    headerName = "Authorization: Bearer";
                }
            }
        }

        if (jwt == null)
        {
            // Requests without a token pass through unverified, and the stripped verification
            // headers stay absent downstream.
            _logger.LogDebug("JWT FORWARDING: No JWT found, continuing to next");
            await _next(context);
            return;
        }

        // Only the header name is logged, never the token.
        _logger.LogInformation("JWT FORWARDING: Extracted JWT from {Header}, forwarding to Central-Identity", headerName);

        // Verify JWT with Central-Identity (server-side strict verification)
        var response = await _httpClient.PostAsJsonAsync(
            $"{_identityUrl}/api/auth/verify",
            new { token = jwt },
            context.RequestAborted);

        // Any non-2xx status from Central-Identity ends the request with 401, and the next
        // middleware never runs. A client disconnect cancels the verify call through
        // RequestAborted.
        if (response.IsSuccessStatusCode)
        {
            _logger.LogInformation("JWT STRICT VERIFICATION PASSED — Central-Identity confirmed valid JWT");

            // Propagate verification headers so downstream services can filter by verified identity
            context.Request.Headers["x-bb-verified"] = "true";

            // Extract JWT tail data (account_ref, instance_ref) as proof of JWT origin
            var (accountRef, instanceRef) = ExtractJwtClaims(jwt);
            // The account and instance headers are added only when present and non-empty, so
            // downstream code may see x-bb-verified without them.
            if (!string.IsNullOrEmpty(accountRef))
                context.Request.Headers["x-bb-account-verified"] = accountRef;
            if (!string.IsNullOrEmpty(instanceRef))
                context.Request.Headers["x-bb-instance-verified"] = instanceRef;

            await _next(context);
        }
        else
        {
            _logger.LogWarning("JWT STRICT VERIFICATION FAILED — Central-Identity rejected JWT (status: {Status})", response.StatusCode);
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            await context.Response.WriteAsJsonAsync(new { error = "Authentication required" });
        }
    }

    /// <summary>
    /// Extracts account_ref and instance_ref claims from the JWT payload without signature validation.
    /// Returns null for missing claims rather than failing — graceful degradation for older tokens.
    /// </summary>
    private static (string? AccountRef, string? InstanceRef) ExtractJwtClaims(string jwt)
    {
        // This is called only after Central-Identity accepted this same token string.
        try
        {
            if (jwt.Count(c => c == '.') != 2)
                return (null, null);

            var parts = jwt.Split('.');
            var payloadJson = Base64UrlDecode(parts[1]);
            if (payloadJson == null)
                return (null, null);

            using var doc = System.Text.Json.JsonDocument.Parse(payloadJson);
            var root = doc.RootElement;

            // GetString throws for a non-string value, so a numeric account_ref makes both values
            // null through the catch.
            var accountRef = root.TryGetProperty("account_ref", out var acctElement)
                ? acctElement.GetString()
                : null;
            var instanceRef = root.TryGetProperty("instance_ref", out var instElement)
                ? instElement.GetString()
                : null;

            return (accountRef, instanceRef);
        }
        catch
        {
            return (null, null);
        }
    }

    private static string? Base64UrlDecode(string input)
    {
        input = input.Replace('-', '+').Replace('_', '/');
        // Padding restore: length 10 gets "==", and a length of 4n+1 gets "===", fails to decode
        // and returns null.
        var padding = 4 - input.Length % 4;
        if (padding is < 4 and > 0)
            input += new string('=', padding);

        try
        {
            var bytes = Convert.FromBase64String(input);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
        catch
        {
            return null;
        }
    }
}
