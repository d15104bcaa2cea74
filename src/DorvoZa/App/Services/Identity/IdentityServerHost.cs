/*
 * Runs a small OpenID Connect authorization server inside the process on the loopback port, using
 * ASP.NET Core minimal endpoints for discovery, JWKS, authorize, token exchange, userinfo and
 * logout. StartAsync builds and binds the app at most once, guarded by a semaphore and a re-check
 * of _host. StartInBackground fires that start without waiting, and WaitForStartAsync polls _host
 * until it is set. The authorize and token endpoints share an in-memory code table, so a code
 * issued by one is redeemed by the other. Tokens are signed with whatever signing credentials and
 * metadata the injected key provider returns.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.App.Services.Identity;

/// <summary>
/// Hosts an embedded OpenID Connect identity provider (IdentityServer-in-process) on loopback.
/// Exposes discovery + JWKS + a handful of Auth0-shape endpoints that the actual Auth0 SDK
/// (via its OIDC discovery path) and our own JwtBearer middleware consume to validate tokens.
/// </summary>
public sealed class IdentityServerHost : IDisposable
{
    private readonly ISigningKeyProvider _keyProvider;
    private readonly ILogger<IdentityServerHost> _log;
    /// <summary>
    /// Count 1 and maximum 1, so only one caller at a time can build the web application.
    /// </summary>
    private readonly SemaphoreSlim _startLock = new(1, 1);
    /// <summary>
    /// Set only after the app has finished starting, so a non-null value means the endpoints are
    /// already serving.
    /// </summary>
    private WebApplication? _host;

    public string Issuer { get; }

    public IdentityServerHost(ISigningKeyProvider keyProvider, ILogger<IdentityServerHost> log)
    {
        _keyProvider = keyProvider;
        _log = log;
        // Computed once from the loopback port and reused as the issuer in discovery, in minted
        // tokens and in userinfo validation.
        Issuer = IdentitySigningKeyProvider.BuildIssuer(IdentityCredentialStore.LoopbackPort);
    }

    /// <summary>
    /// Kicks off an async bind in the background and returns IMMEDIATELY (~30ms).
    /// Discovery endpoints come up a moment later. Callers that must block use
    /// <see cref="StartAsync"/> directly.
    /// </summary>
    public void StartInBackground()
    {
        // The task is discarded, so a failed bind is only logged as a warning; callers can learn
        // of it only through WaitForStartAsync returning false.
        _ = Task.Run(async () =>
        {
            try { await StartAsync().ConfigureAwait(false); }
            catch (Exception ex) { _log.LogWarning(ex, "Async IdentityServer bind failed."); }
        });
    }

    public async Task StartAsync(CancellationToken ct = default)
    {
        // Lock-free fast path; the second check inside the lock covers callers that passed this
        // one while another start was still in progress.
        if (_host is not null) return;
        // If ct is cancelled while waiting, the exception is thrown before the try, so Release is
        // not called for a wait that never acquired the semaphore.
        await _startLock.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            if (_host is not null) return;

            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.Logging.AddProvider(Microsoft.Extensions.Logging.Abstractions.NullLoggerProvider.Instance);

            builder.WebHost.UseKestrel();
            builder.WebHost.ConfigureKestrel(k =>
            {
                // ListenLocalhost accepts connections on the loopback interfaces only.
                k.ListenLocalhost(IdentityCredentialStore.LoopbackPort);
            });

            var app = builder.Build();

            app.MapGet("/.well-known/openid-configuration", () => Results.Json(new
            {
                issuer = Issuer,
                authorization_endpoint = $"{Issuer}/authorize",
                token_endpoint = $"{Issuer}/oauth/token",
                userinfo_endpoint = $"{Issuer}/userinfo",
                jwks_uri = $"{Issuer}/.well-known/jwks.json",
                @end_session_endpoint = $"{Issuer}/v2/logout",
                response_types_supported = new[] { "code" },
                code_challenge_methods_supported = new[] { "S256" },
                id_token_signing_alg_values_supported = new[] { "RS256" },
                subject_types_supported = new[] { "public" },
                grant_types_supported = new[] { "authorization_code", "refresh_token" },
                scopes_supported = new[] { "openid", "profile", "email", "offline_access" }
            }));

            app.MapGet("/.well-known/jwks.json", () => Results.Json(_keyProvider.GetJsonWebKeySet()));

            // Authorization code + PKCE (S256) for the desktop client; the user running this
            // process is the subject. Codes are single use and live two minutes.
            var codes = new System.Collections.Concurrent.ConcurrentDictionary<string, (string RedirectUri, string Challenge, string? Nonce, DateTimeOffset Expires)>();
            // Each code maps to its redirect URI, PKCE challenge, nonce and a two-minute expiry.
            // An entry leaves the table only when a token request removes it.
            app.MapGet("/authorize", (HttpRequest req) =>
            {
                var q = req.Query;
                string? redirectUri = q["redirect_uri"], challenge = q["code_challenge"];
                // Every check must pass: response type code, matching client id, non-empty
                // redirect URI and challenge, and method S256. Otherwise the endpoint returns 400
                // and never redirects.
                if (q["response_type"] != "code" || q["client_id"] != IdentityCredentialStore.ClientId
                    || string.IsNullOrEmpty(redirectUri) || string.IsNullOrEmpty(challenge) || q["code_challenge_method"] != "S256")
                    return Results.BadRequest(new { error = "invalid_request" });
                // 32 random bytes encode to a 43-character base64url code with no padding.
                var code = Base64UrlEncoder.Encode(System.Security.Cryptography.RandomNumberGenerator.GetBytes(32));
                codes[code] = (redirectUri, challenge, q["nonce"], DateTimeOffset.UtcNow.AddMinutes(2));
                return Results.Redirect(QueryHelpers.AddQueryString(redirectUri, new Dictionary<string, string?> { ["code"] = code, ["state"] = q["state"] }));
            });

            app.MapPost("/oauth/token", async (HttpRequest req) =>
            {
                var f = await req.ReadFormAsync();
                var verifier = f["code_verifier"].ToString();
                // Once grant type and client id match, TryRemove consumes the code before the
                // expiry, redirect URI and PKCE checks run, so a failed exchange still spends it.
                // For PKCE, the verifier is hashed as ASCII with SHA-256 and base64url-encoded;
                // that 32-byte hash yields 43 characters, which must equal the stored challenge
                // exactly.
                if (f["grant_type"] != "authorization_code" || f["client_id"] != IdentityCredentialStore.ClientId
                    || !codes.TryRemove(f["code"].ToString(), out var grant) || grant.Expires < DateTimeOffset.UtcNow
                    || grant.RedirectUri != f["redirect_uri"]
                    || Base64UrlEncoder.Encode(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.ASCII.GetBytes(verifier))) != grant.Challenge)
                    return Results.BadRequest(new { error = "invalid_grant" });

                var meta = _keyProvider.BuildMetadata();
                var credentials = _keyProvider.BuildSigningCredentials();
                var now = DateTime.UtcNow;
                // The subject is the operating-system user name of this process.
                var sub = Environment.UserName;
                // Both tokens are minted with the same now and credentials, so they share iat, nbf
                // and exp. For example, with an expiry of 3600 seconds, exp is exactly one hour
                // after now.
                string Mint(Dictionary<string, object> claims) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
                {
                    Issuer = Issuer, Audience = meta.Audience, IssuedAt = now, NotBefore = now,
                    Expires = now.AddSeconds(meta.ExpirySeconds), Claims = claims, SigningCredentials = credentials
                });
                var idClaims = new Dictionary<string, object> { ["sub"] = sub, ["name"] = sub };
                // The nonce is echoed only when the authorize request carried one, so the client
                // can match the id token to its request.
                if (!string.IsNullOrEmpty(grant.Nonce)) idClaims["nonce"] = grant.Nonce;
                return Results.Json(new
                {
                    access_token = Mint(new() { ["sub"] = sub, ["client_id"] = meta.ClientId, ["scope"] = f["scope"].ToString() }),
                    id_token = Mint(idClaims),
                    token_type = "Bearer",
                    expires_in = meta.ExpirySeconds
                });
            });

            app.MapGet("/userinfo", async (HttpRequest req) =>
            {
                var bearer = req.Headers.Authorization.ToString();
                // Only a header starting with "Bearer " yields a token (the text after those 7
                // characters). Anything else validates an empty string, fails, and returns 401.
                var check = await new JsonWebTokenHandler().ValidateTokenAsync(
                    bearer.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? bearer[7..].Trim() : "",
                    new TokenValidationParameters { ValidIssuer = Issuer, ValidateAudience = false, IssuerSigningKey = _keyProvider.BuildSigningCredentials().Key });
                if (!check.IsValid) return Results.Unauthorized();
                var sub = check.ClaimsIdentity.FindFirst("sub")?.Value;
                return Results.Json(new { sub, name = sub });
            });

            // Auth0-shape logout endpoint
            app.MapGet("/v2/logout", (HttpRequest req) =>
            {
                var returnTo = req.Query["returnTo"].ToString();
                return string.IsNullOrWhiteSpace(returnTo)
                    ? Results.Ok(new { ok = true })
                    : Results.Redirect(returnTo);
            });

            // _host is assigned only after StartAsync completes, so a failed bind leaves it null
            // and a later call can try again.
            var runTask = app.StartAsync(ct);
            _log.LogInformation("IdentityServer binding to {addr}", app.Urls.FirstOrDefault() ?? $"http://127.0.0.1:{IdentityCredentialStore.LoopbackPort}");
            await runTask.ConfigureAwait(false);
            _host = app;
            _log.LogInformation("IdentityServer launched — issuer {issuer}", Issuer);
        }
        finally
        {
            _startLock.Release();
        }
    }

    /// <summary>Block up to <paramref name="timeout"/> for the host to start. Returns true if ready.</summary>
    public async Task<bool> WaitForStartAsync(TimeSpan timeout)
    {
        // Checks every 50 ms. With a one-second timeout that is about 20 checks, plus a final
        // check after the loop for a start that finished during the last delay.
        var sw = System.Diagnostics.Stopwatch.StartNew();
        while (sw.Elapsed < timeout)
        {
            if (_host is not null) return true;
            await Task.Delay(50).ConfigureAwait(false);
        }
        return _host is not null;
    }

    public async Task StopAsync()
    {
        if (_host is null) return;
        // A stop error is only logged; disposal and the reset of _host still run, so a later
        // StartAsync can build a new host.
        try { await _host.StopAsync().ConfigureAwait(false); }
        catch (Exception ex) { _log.LogWarning(ex, "Error stopping IdentityServer host."); }
        await _host.DisposeAsync().ConfigureAwait(false);
        _host = null;
        _log.LogInformation("IdentityServer host stopped.");
    }

    public void Dispose()
    {
        // Runs StopAsync on the thread pool and blocks until it finishes, then disposes the
        // semaphore.
        Task.Run(async () => await StopAsync()).GetAwaiter().GetResult();
        _startLock.Dispose();
    }
}
