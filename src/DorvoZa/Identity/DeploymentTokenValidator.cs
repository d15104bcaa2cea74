/*
 * Validates OpenID Connect identity and access tokens for one deployment's issuer. It checks them
 * against signing keys from that issuer's discovery document, which is fetched over HTTPS and
 * cached by a configuration manager. Each validation method goes through the private Validate.
 * Validate first gets the configuration and rejects metadata whose issuer differs, then checks
 * signature, issuer, audience, type and lifetime with zero clock skew, and requires RS256. For
 * identity-client tokens it also runs the sub and nonce protocol checks. ExpectedNonce and
 * RefreshSubject are shared mutable state read on every call, so callers set them before
 * validating.
 */
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Results;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;

namespace DorvoZa.Identity;

internal sealed class DeploymentTokenValidator : IIdentityTokenValidator
{
    private readonly IdentityDeployment deployment;
    /// <summary>
    /// Caches the discovery document and its signing keys, so repeated validations do not refetch
    /// metadata on every call.
    /// </summary>
    private readonly ConfigurationManager<OpenIdConnectConfiguration> manager;
    private readonly IdentityJourney? journey;

    /// <summary>
    /// When non-empty, Validate treats each token as a refresh and requires the token's sub to
    /// equal this value exactly. This applies to tokens for either client, not only identity
    /// tokens.
    /// </summary>
    public string? RefreshSubject { get; set; }
    /// <summary>
    /// Read only for identity-client tokens, and only when NonceProtocol decides a nonce is
    /// required.
    /// </summary>
    public string ExpectedNonce { get; set; } = "";

    // The nonce is required on the initial sign-in and is checked on refresh
    // only when the refreshed token carries one.
    // Sub is required because device identity is subject-bound, and ordinary
    // refresh must carry its original subject unchanged.
    private sealed class NonceProtocol : OpenIdConnectProtocolValidator
    {
        /// <summary>
        /// Sets the inherited RequireSub and RequireNonce flags on every call. When no nonce is
        /// required it passes a null Nonce. Validate builds a new instance per token, so flags from
        /// one call never carry into the next. For example, a refresh token with no nonce claim
        /// gives RequireNonce false and a null context nonce.
        /// </summary>
        public void Check(JwtSecurityToken token, string nonce, string client, bool refresh)
        {
            RequireSub = true;
            RequireNonce = !refresh || !string.IsNullOrEmpty(token.Payload.Nonce);
            var context = new OpenIdConnectProtocolValidationContext
            {
                ValidatedIdToken = token,
                Nonce = RequireNonce ? nonce : null,
                ClientId = client,
            };
            ValidateIdToken(context);
            ValidateNonce(context);
        }
    }

    /// <summary>
    /// The discovery URL is the issuer string with the well-known path appended. RequireHttps makes
    /// both the metadata and the key fetches HTTPS-only. Automatic refresh runs every five minutes,
    /// and a requested refresh happens at most once per minute.
    /// </summary>
    public DeploymentTokenValidator(
        IdentityDeployment value,
        HttpClient metadata,
        IdentityJourney? observation = null)
    {
        deployment = value;
        journey = observation;
        var retriever = new OpenIdConnectConfigurationRetriever();
        var docs = new HttpDocumentRetriever(metadata) { RequireHttps = true };
        manager = new ConfigurationManager<OpenIdConnectConfiguration>(
            deployment.Issuer + "/.well-known/openid-configuration", retriever, docs)
        {
            AutomaticRefreshInterval = TimeSpan.FromMinutes(5),
            RefreshInterval = TimeSpan.FromMinutes(1),
        };
    }

    /// <summary>
    /// Acts as the OIDC client's identity-token hook, so the audience is the identity client and
    /// options are not consulted. Any failure except cancellation is recorded and returned as a
    /// TokenInvalid error result; cancellation propagates.
    /// </summary>
    public async Task<IdentityTokenValidationResult> ValidateAsync(
        string token, OidcClientOptions options, CancellationToken cancellationToken = default)
    {
        journey?.Phase(IdentityJourneyPhase.Validating);
        ClaimsPrincipal claims;
        try { (claims, _) = await Validate(
            token, deployment.IdentityClient, cancellationToken); }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            IdentityJourney.ValidationFailure(e);
            return new IdentityTokenValidationResult
            {
                Error = IdentityFailure.TokenInvalid.Message(),
            };
        }
        return new IdentityTokenValidationResult { User = claims };
    }

    // Access tokens get the same signature, issuer, expiry and audience rules
    // as ValidateAsync, with the audience pinned to the device client. The
    // subject must match the expected one and is returned unchanged.
    public async Task<string> ValidateAccessAsync(
        string token, string subject, CancellationToken cancel)
    {
        var (claims, _) = await Validate(
            token, deployment.DeviceClient, cancel);
        // A missing sub throws AccessValidation. An ordinal comparison means subjects differing
        // only in case also fail, with SubjectMismatch.
        var sub = claims.FindFirst("sub")?.Value
            ?? throw new InvalidOperationException(IdentityFailure.AccessValidation.Message());
        if (!string.Equals(sub, subject, StringComparison.Ordinal))
            throw new InvalidOperationException(IdentityFailure.SubjectMismatch.Message());
        return sub;
    }

    /// <summary>
    /// A failed fetch is recorded as MetadataUnavailable and rethrown unchanged. A fetched document
    /// is accepted only if its issuer equals the deployment issuer by ordinal string equality.
    /// </summary>
    internal async Task<OpenIdConnectConfiguration> ConfigurationAsync(CancellationToken cancel)
    {
        OpenIdConnectConfiguration configuration;
        try
        {
            configuration = await manager.GetConfigurationAsync(cancel);
        }
        catch (Exception exception) when (exception is not OperationCanceledException)
        {
            IdentityJourney.ValidationFailure(exception, IdentityFailure.MetadataUnavailable);
            throw;
        }
        if (configuration.Issuer != deployment.Issuer)
        {
            throw IdentityJourney.ValidationFailure(
                new SecurityTokenInvalidIssuerException(), IdentityFailure.MetadataIssuer);
        }
        return configuration;
    }

    // The access token is checked for the device client and, when the identity token is given,
    // that token for the identity client with the same subject. A failure other than
    // cancellation becomes an error result.
    internal async Task<IdentityTokenValidationResult> ValidateAccessTokenAsync(
        AccessTokenValidationRequest request, CancellationToken cancel)
    {
        try
        {
            // With ValidateLifetime false, expiry and not-before are skipped, but
            // RequireExpirationTime still demands an exp claim.
            var (access, _) = await Validate(
                request.AccessToken, deployment.DeviceClient, cancel, request.ValidateLifetime);
            if (!string.IsNullOrEmpty(request.IdentityToken))
            {
                // Because this audience is the identity client, Validate also runs the nonce and
                // sub protocol checks here, using the current ExpectedNonce and RefreshSubject.
                var (identity, _) = await Validate(
                    request.IdentityToken, deployment.IdentityClient, cancel, request.ValidateLifetime);
                // This exception is caught below, so the caller sees only the AccessValidation
                // error; SubjectMismatch appears only in the recorded failure.
                if (identity.FindFirst("sub")?.Value is not { } sub
                    || !string.Equals(access.FindFirst("sub")?.Value, sub, StringComparison.Ordinal))
                    throw IdentityJourney.ValidationFailure(
                        new SecurityTokenValidationException(IdentityFailure.SubjectMismatch.Message()),
                        IdentityFailure.SubjectMismatch);
            }
            return new IdentityTokenValidationResult { User = access };
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            IdentityJourney.ValidationFailure(e);
            return new IdentityTokenValidationResult { Error = IdentityFailure.AccessValidation.Message() };
        }
    }

    private async Task<(ClaimsPrincipal Claims, JwtSecurityToken Token)> Validate(
        string token, string audience, CancellationToken cancel, bool lifetime = true)
    {
        // Configuration is requested per token, and the manager serves it from cache until a
        // refresh is due.
        var configuration = await ConfigurationAsync(cancel);
        var handler = new JsonWebTokenHandler();
        TokenValidationResult result;
        try
        {
            // Zero clock skew means a token that expired one second ago fails. The typ header must
            // be at+jwt or JWT. Naming the identity by sub makes Identity.Name the subject.
            result = await handler.ValidateTokenAsync(token, new TokenValidationParameters
            {
                ValidIssuer = deployment.Issuer,
                ValidAudience = audience,
                IssuerSigningKeys = configuration.SigningKeys,
                ValidateLifetime = lifetime,
                RequireExpirationTime = true,
                ValidTypes = ["at+jwt", "JWT"],
                NameClaimType = "sub",
                ClockSkew = TimeSpan.Zero,
            });
        }
        catch (Exception exception)
        {
            throw IdentityJourney.ValidationFailure(exception);
        }
        // An invalid result with no exception of its own is reported as an invalid signature.
        if (!result.IsValid || result.SecurityToken is not JsonWebToken json)
        {
            throw IdentityJourney.ValidationFailure(
                result.Exception ?? new SecurityTokenInvalidSignatureException());
        }
        // Rebuilds the validated compact token as a JwtSecurityToken, because both the algorithm
        // check and the protocol validator use that type.
        var validated = new JwtSecurityToken(
            string.Join('.', json.EncodedHeader, json.EncodedPayload, json.EncodedSignature));
        // Only RS256 is accepted, even if the issuer's keys would verify another algorithm.
        if (validated.Header.Alg != SecurityAlgorithms.RsaSha256)
        {
            throw IdentityJourney.ValidationFailure(new SecurityTokenInvalidSignatureException());
        }
        // Identity-token protocol checks apply only to tokens issued for the identity client.
        if (string.Equals(audience, deployment.IdentityClient, StringComparison.Ordinal))
        try
        {
            new NonceProtocol().Check(validated, ExpectedNonce, deployment.IdentityClient,
                !string.IsNullOrEmpty(RefreshSubject));
        }
        catch (Exception exception)
        {
            throw IdentityJourney.ValidationFailure(exception);
        }
        // The refresh subject pin applies after the protocol checks and to every audience.
        if (!string.IsNullOrEmpty(RefreshSubject) &&
            validated.Payload.Sub != RefreshSubject)
        {
            throw IdentityJourney.ValidationFailure(
                new SecurityTokenValidationException(IdentityFailure.SubjectMismatch.Message()),
                IdentityFailure.SubjectMismatch);
        }
        // A result without a claims identity yields an empty principal rather than null.
        return (result.ClaimsIdentity is { } claims ? new ClaimsPrincipal(claims) : new ClaimsPrincipal(), validated);
    }
}

/// <summary>
/// ValidateLifetime defaults to true; set it to false only to accept tokens outside their validity
/// window.
/// </summary>
internal sealed class AccessTokenValidationRequest
{
    public required string AccessToken { get; init; }
    public string? IdentityToken { get; init; }
    public bool ValidateLifetime { get; init; } = true;
}
