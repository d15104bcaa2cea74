using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.App.Services.Identity;

/// <summary>
/// Wraps Duende's <see cref="OidcClient"/> + JWT bearer validation. OidcClient handles the
/// PKCE dance (code challenge, state, nonce, token exchange) and gives us back a parsed
/// <see cref="ClaimsPrincipal"/> + raw tokens. We cache the raw tokens separately so we don't
/// need a second validation pass after login completes.
///
/// OidcClient.LoginAsync requires <see cref="OidcClientOptions.Browser"/>, which the
/// caller supplies.
/// </summary>
public sealed class JwtAuthenticator
{
    private readonly IdentityServerHost _host;
    private readonly ISigningKeyProvider _signing;

    public JwtAuthenticator(IdentityServerHost host, ISigningKeyProvider signing)
    {
        _host = host;
        _signing = signing;
    }

    /// <summary>
    /// Runs the full OIDC authorization_code + PKCE flow. Blocks until the browser returns
    /// and the tokens are exchanged and validated. Honors <paramref name="ct"/> for clean
    /// cancellation from the UI.
    /// </summary>
    public async Task<AuthResult> LoginAsync(
        IBrowser browser,
        CancellationToken ct = default)
    {
        // Ensures the host is listening before discovery is fetched. Repeated calls return at
        // once.
        await _host.StartAsync(ct);
        // The issuer that the IdentityServerHost is listening on.
        var realIssuer = _host.Issuer;

        var options = new OidcClientOptions
        {
            Authority = $"{realIssuer}/.well-known/openid-configuration",
            ClientId = IdentityCredentialStore.ClientId,
            RedirectUri = "http://127.0.0.1:8911",
            Scope = "openid profile email offline_access",
            Browser = browser
        };
        var client = new OidcClient(options);

        var result = await client.LoginAsync(new LoginRequest { FrontChannelExtraParameters = null }, cancellationToken: ct);

        if (result.IsError)
        {
            return AuthResult.Failure(
                code: result.Error ?? "unknown",
                description: result.ErrorDescription ?? result.Error ?? "Unknown error",
                raw: result);
        }

        var principal = result.User ?? throw new InvalidOperationException("OIDC result had no ClaimsPrincipal despite no error.");
        // NameIdentifier is tried first in case "sub" was mapped on the way in, then the raw "sub"
        // claim.
        var sub = principal.FindFirst(ClaimTypes.NameIdentifier)?.Value
            ?? principal.FindFirst("sub")?.Value
            ?? throw new InvalidOperationException("Principal had no 'sub' claim.");

        // Roles are tacked onto `permissions` claim by both JwtBearer validation paths.
        var permissions = principal.Claims
            .Where(c => c.Type is ClaimTypes.Role or "permissions")
            .Select(c => c.Value)
            .Distinct()
            .ToArray();

        var orgId = principal.FindFirst("org_id")?.Value;

        return AuthResult.Success(new AuthSession(
            Sub: sub,
            OrgId: string.IsNullOrWhiteSpace(orgId) ? null : orgId,
            Permissions: permissions,
            AccessToken: result.AccessToken,
            IdToken: result.IdentityToken,
            ExpiresAt: result.AccessTokenExpiration));
    }

    /// <summary>
    /// Validates an access token locally using the issuer's JWKS. Used for both paths:
    /// (a) post-login verification that the AS is wire-consistent with our hardcoded issuer,
    /// (b) validating tokens the UI presents (via an API-key-gated local endpoint).
    /// Returns the parsed principal on success; throws <see cref="SecurityTokenException"/>
    /// on invalid/expired/wrong-issuer tokens.
    /// </summary>
    public async Task<ClaimsPrincipal> ValidateAccessTokenAsync(string accessToken, CancellationToken ct = default)
    {
        await _host.StartAsync(ct);
        var realIssuer = _host.Issuer;
        var discovery = $"{realIssuer}/.well-known/openid-configuration";
        // The issuer is plain-http loopback. With RequireHttps left on, the retriever would refuse
        // the discovery URL.
        var retriever = new HttpDocumentRetriever { RequireHttps = false };
        // A new ConfigurationManager is created on every call, so discovery and JWKS are fetched
        // each time a token is validated.
        var cfg = await new ConfigurationManager<OpenIdConnectConfiguration>(
            discovery, new OpenIdConnectConfigurationRetriever(), retriever)
            .GetConfigurationAsync(ct);

        // Claim names stay as issued ("sub", "permissions"), which NameClaimType and RoleClaimType
        // below rely on.
        var handler = new JwtSecurityTokenHandler { MapInboundClaims = false };
        var validationParams = new TokenValidationParameters
        {
            ValidateIssuer = true,
            ValidIssuer = realIssuer,
            ValidateAudience = true, // audience = client_id
            ValidAudience = IdentityCredentialStore.ClientId,
            ValidateLifetime = true,
            ClockSkew = TimeSpan.FromSeconds(60),
            ValidateIssuerSigningKey = true,
            IssuerSigningKeys = cfg.SigningKeys,
            NameClaimType = "name",
            RoleClaimType = "permissions"
        };

        // Invalid tokens throw from here. Nothing in this method catches the exception.
        return handler.ValidateToken(accessToken, validationParams, out _);
    }
}

public sealed record AuthSession(
    string Sub,
    string? OrgId,
    string[] Permissions,
    string? AccessToken,
    string? IdToken,
    DateTimeOffset ExpiresAt);

public sealed class AuthResult
{
    /// <summary>
    /// Session is set only on success. The error fields and RawResponse are set only on failure.
    /// </summary>
    public bool IsSuccess { get; init; }
    public AuthSession? Session { get; init; }
    public string? ErrorCode { get; init; }
    public string? ErrorDescription { get; init; }
    /// <summary>OidcClient returns a typed response object; we keep it as dynamic-ish object for diagnostics.</summary>
    public object? RawResponse { get; init; }

    public static AuthResult Success(AuthSession session) => new() { IsSuccess = true, Session = session };

    public static AuthResult Failure(string code, string description, object? raw = null) => new()
    {
        IsSuccess = false,
        ErrorCode = code,
        ErrorDescription = description,
        RawResponse = raw
    };
}
