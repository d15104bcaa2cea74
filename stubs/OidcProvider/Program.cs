// Stand-in for the upstream OpenID Connect sign-in service that DorvoZa.Identity's /api/login and
// /api/refresh talk to (discovery, authorize, token with refresh, keys, end session). It is not the real provider:
// it signs in one configured user (Stub:User, default "demo-user") without a password page. Its tokens carry the
// user's claims by the scopes asked for: with "profile" name, given_name and displayName (the user name), with
// "email" the e-mail of Stub:Email (default "<user>@example.test"). The role of Stub:Role (none by default) is in
// every identity token, and in the access token with the "roles" scope.
// It still does the protocol work: single-use codes, PKCE, RS256-signed JWTs, refresh-token rotation.
// Run: dotnet run -- --urls http://127.0.0.1:5055   (that URL is the default)
using System.Buffers.Text;
using System.Collections.Concurrent;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
if (string.IsNullOrWhiteSpace(builder.Configuration[WebHostDefaults.ServerUrlsKey])) builder.WebHost.UseUrls("http://127.0.0.1:5055");

var app = builder.Build();
var user = app.Configuration["Stub:User"] is { Length: > 0 } configured ? configured : "demo-user";
var role = app.Configuration["Stub:Role"] is { Length: > 0 } configuredRole ? configuredRole : null;
var email = app.Configuration["Stub:Email"] is { Length: > 0 } configuredEmail ? configuredEmail : $"{user}@example.test";
const int Lifetime = 3600;

// One RSA-2048 signing key per process; kid = start of its RFC 7638 thumbprint.
var rsa = RSA.Create(2048);
var pub = rsa.ExportParameters(false);
string n = Base64Url.EncodeToString(pub.Modulus), e = Base64Url.EncodeToString(pub.Exponent);
var kid = Base64Url.EncodeToString(SHA256.HashData(Encoding.UTF8.GetBytes($"{{\"e\":\"{e}\",\"kty\":\"RSA\",\"n\":\"{n}\"}}")))[..16];
var signingKey = new RsaSecurityKey(rsa) { KeyId = kid };
var credentials = new SigningCredentials(signingKey, SecurityAlgorithms.RsaSha256);
var jwt = new JsonWebTokenHandler();

var codes = new ConcurrentDictionary<string, CodeGrant>(StringComparer.Ordinal);
var refreshTokens = new ConcurrentDictionary<string, RefreshGrant>(StringComparer.Ordinal);

static string Issuer(HttpRequest r) => $"{r.Scheme}://{r.Host.Value}";
static string NewHandle() => Base64Url.EncodeToString(RandomNumberGenerator.GetBytes(32));
static IResult Error(string error, string description, int status = 400) =>
    Results.Json(new { error, error_description = description }, statusCode: status);

app.MapGet("/.well-known/openid-configuration", (HttpRequest r) =>
{
    var iss = Issuer(r);
    return Results.Json(new
    {
        issuer = iss,
        authorization_endpoint = $"{iss}/authorize",
        token_endpoint = $"{iss}/token",
        jwks_uri = $"{iss}/jwks",
        userinfo_endpoint = $"{iss}/userinfo",
        end_session_endpoint = $"{iss}/logout",
        response_types_supported = new[] { "code" },
        grant_types_supported = new[] { "authorization_code", "refresh_token" },
        subject_types_supported = new[] { "public" },
        id_token_signing_alg_values_supported = new[] { "RS256" },
        code_challenge_methods_supported = new[] { "S256" },
        scopes_supported = new[] { "openid", "profile", "email", "offline_access", "roles" },
        token_endpoint_auth_methods_supported = new[] { "none" },
    });
});

app.MapGet("/jwks", () => Results.Json(new
{
    keys = new[] { new { kty = "RSA", use = "sig", alg = "RS256", kid, n, e } },
}));

app.MapGet("/authorize", (HttpRequest r) =>
{
    var q = r.Query;
    string? clientId = q["client_id"], redirectUri = q["redirect_uri"], challenge = q["code_challenge"];
    var method = q["code_challenge_method"].ToString() is { Length: > 0 } m ? m : "plain";
    if (q["response_type"] != "code") return Error("unsupported_response_type", "response_type must be 'code'");
    if (string.IsNullOrEmpty(clientId)) return Error("invalid_request", "client_id is required");
    if (string.IsNullOrEmpty(redirectUri) || !Uri.TryCreate(redirectUri, UriKind.Absolute, out _))
        return Error("invalid_request", "redirect_uri is required and must be absolute");
    if (string.IsNullOrEmpty(challenge)) return Error("invalid_request", "code_challenge is required (PKCE)");
    if (method is not ("S256" or "plain")) return Error("invalid_request", "code_challenge_method must be S256 or plain");

    foreach (var (key, old) in codes) if (old.Expires < DateTimeOffset.UtcNow) codes.TryRemove(key, out _);
    var code = NewHandle();
    string? nonce = q["nonce"];
    codes[code] = new CodeGrant(clientId, redirectUri, challenge, method, string.IsNullOrEmpty(nonce) ? null : nonce,
        q["scope"].ToString(), user, DateTimeOffset.UtcNow.AddMinutes(2));

    var reply = new Dictionary<string, string?> { ["code"] = code };
    if (!string.IsNullOrEmpty(q["state"])) reply["state"] = q["state"];
    reply["iss"] = Issuer(r);
    return Results.Redirect(QueryHelpers.AddQueryString(redirectUri, reply));
});

app.MapPost("/token", async (HttpContext ctx) =>
{
    ctx.Response.Headers.CacheControl = "no-store";
    ctx.Response.Headers.Pragma = "no-cache";
    if (!ctx.Request.HasFormContentType) return Error("invalid_request", "expected application/x-www-form-urlencoded");
    var f = await ctx.Request.ReadFormAsync();
    string? clientId = f["client_id"];
    if (string.IsNullOrEmpty(clientId) && ctx.Request.Headers.Authorization.ToString() is var h
        && h.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
    {
        try { clientId = Uri.UnescapeDataString(Encoding.UTF8.GetString(Convert.FromBase64String(h[6..].Trim())).Split(':')[0]); }
        catch (FormatException) { }
    }
    if (string.IsNullOrEmpty(clientId)) return Error("invalid_request", "client_id is required");

    string subject, scope;
    string? nonce = null;
    switch (f["grant_type"].ToString())
    {
        case "authorization_code":
        {
            string? code = f["code"], verifier = f["code_verifier"];
            if (string.IsNullOrEmpty(code) || string.IsNullOrEmpty(verifier))
                return Error("invalid_request", "code and code_verifier are required");
            if (!codes.TryGetValue(code, out var g) || g.Expires < DateTimeOffset.UtcNow)
                return Error("invalid_grant", "authorization code is unknown, used or expired");
            if (g.ClientId != clientId) return Error("invalid_grant", "code was issued to another client");
            if (g.RedirectUri != f["redirect_uri"]) return Error("invalid_grant", "redirect_uri does not match");
            var expected = g.Method == "S256"
                ? Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)))
                : verifier;
            if (!CryptographicOperations.FixedTimeEquals(Encoding.ASCII.GetBytes(expected), Encoding.ASCII.GetBytes(g.Challenge)))
                return Error("invalid_grant", "PKCE verification failed");
            if (!codes.TryRemove(new KeyValuePair<string, CodeGrant>(code, g)))   // atomic single use
                return Error("invalid_grant", "authorization code is unknown, used or expired");
            (subject, scope, nonce) = (g.Subject, g.Scope, g.Nonce);
            break;
        }
        case "refresh_token":
        {
            string? rt = f["refresh_token"];
            if (string.IsNullOrEmpty(rt)) return Error("invalid_request", "refresh_token is required");
            if (!refreshTokens.TryGetValue(rt, out var g) || g.ClientId != clientId)
                return Error("invalid_grant", "refresh token is unknown, rotated or not issued to this client");
            if (!refreshTokens.TryRemove(new KeyValuePair<string, RefreshGrant>(rt, g)))   // rotation: old one dies
                return Error("invalid_grant", "refresh token is unknown, rotated or not issued to this client");
            (subject, scope) = (g.Subject, g.Scope);
            break;
        }
        case "":
            return Error("invalid_request", "grant_type is required");
        default:
            return Error("unsupported_grant_type", "only authorization_code and refresh_token are supported");
    }

    var iss = Issuer(ctx.Request);
    var now = DateTime.UtcNow;
    string Sign(Dictionary<string, object> claims, string? type = null) => jwt.CreateToken(new SecurityTokenDescriptor
    {
        Issuer = iss, Audience = clientId, IssuedAt = now, NotBefore = now, Expires = now.AddSeconds(Lifetime),
        Claims = claims, SigningCredentials = credentials, TokenType = type,
    });
    var scopes = scope.Split(' ');
    var userClaims = new Dictionary<string, object> { ["sub"] = subject };
    if (scopes.Contains("profile")) userClaims["name"] = userClaims["given_name"] = userClaims["displayName"] = subject;
    if (scopes.Contains("email")) userClaims["email"] = email;
    var accessClaims = new Dictionary<string, object>(userClaims)
    {
        ["client_id"] = clientId, ["scope"] = scope, ["jti"] = NewHandle(),
    };
    if (role is not null && scopes.Contains("roles")) accessClaims["role"] = role;
    var accessToken = Sign(accessClaims, "at+jwt");
    var idClaims = new Dictionary<string, object>(userClaims);
    if (role is not null) idClaims["role"] = role;
    if (nonce is not null) idClaims["nonce"] = nonce;
    idClaims["at_hash"] = Base64Url.EncodeToString(SHA256.HashData(Encoding.ASCII.GetBytes(accessToken))[..16]);

    string? refreshToken = null;
    if (f["grant_type"] == "refresh_token" || scopes.Contains("offline_access"))
        refreshTokens[refreshToken = NewHandle()] = new RefreshGrant(clientId, subject, scope);

    return Results.Json(new
    {
        access_token = accessToken,
        id_token = Sign(idClaims),
        refresh_token = refreshToken,
        token_type = "Bearer",
        expires_in = Lifetime,
        scope,
    }, new System.Text.Json.JsonSerializerOptions
    {
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull,
    });
});

// Ends the user's sign-in (its refresh tokens die) and sends the browser back to the client, with its state.
app.MapGet("/logout", (HttpRequest r) =>
{
    foreach (var (key, old) in refreshTokens) if (old.Subject == user) refreshTokens.TryRemove(key, out _);
    string? back = r.Query["post_logout_redirect_uri"], state = r.Query["state"];
    if (!Uri.TryCreate(back, UriKind.Absolute, out _)) return Results.Text("Signed out.");
    return Results.Redirect(string.IsNullOrEmpty(state) ? back : QueryHelpers.AddQueryString(back, "state", state));
});

app.MapMethods("/userinfo", ["GET", "POST"], async (HttpContext ctx) =>
{
    var h = ctx.Request.Headers.Authorization.ToString();
    if (!h.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)) return Unauthorized(ctx, "missing bearer token");
    var result = await jwt.ValidateTokenAsync(h[7..].Trim(), new TokenValidationParameters
    {
        ValidIssuer = Issuer(ctx.Request),
        ValidateAudience = false,
        IssuerSigningKey = signingKey,
        ValidTypes = ["at+jwt"],
        ClockSkew = TimeSpan.FromSeconds(30),
    });
    if (!result.IsValid) return Unauthorized(ctx, result.Exception?.Message ?? "invalid token");
    var sub = result.ClaimsIdentity.FindFirst("sub")?.Value ?? result.ClaimsIdentity.FindFirst(ClaimTypes.NameIdentifier)?.Value;
    return Results.Json(new { sub, name = sub });
});

static IResult Unauthorized(HttpContext ctx, string why)
{
    ctx.Response.Headers.WWWAuthenticate = "Bearer error=\"invalid_token\"";
    return Error("invalid_token", why, 401);
}

app.Run();
return 0;

record CodeGrant(string ClientId, string RedirectUri, string Challenge, string Method, string? Nonce,
    string Scope, string Subject, DateTimeOffset Expires);
record RefreshGrant(string ClientId, string Subject, string Scope);
