/*
 * Holds one user's sign-in for a deployment. A Windows CNG P-256 key signs DPoP proofs, and tokens
 * come from an interactive browser login or from a stored refresh token. Validated claims fill the
 * session binding and email properties. Authority calls run EnsureToken first: it reuses the
 * in-memory token while enough lifetime remains and otherwise redeems the stored refresh token
 * under a RefreshAttempt. Issuer handler hooks read the refreshAttempt and commandObservation
 * fields, so those must be set before requests go out.
 */
using DorvoZa;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.DPoP;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using System.Net;
using System.Net.Http;
using System.Security.Cryptography;

namespace DorvoZa.Identity;

internal sealed partial class IdentitySession : IDisposable
{
    /// <summary>
    /// Key for storing the active RefreshAttempt in each request's options. The failure callbacks
    /// can then reach the attempt that was live when that request was sent, even after the field is
    /// cleared.
    /// </summary>
    private static readonly HttpRequestOptionsKey<RefreshAttempt> RefreshAttemptKey = new("DorvoZa.Identity.RefreshAttempt");
    private readonly IdentityDeployment deployment;
    private readonly CngKey key;
    private readonly ECDsaCng signer;
    private readonly DefaultDPoPProofTokenFactory proof;
    /// <summary>
    /// metadata talks to the issuer, decision sends DPoP-signed requests to the deployment origin,
    /// and trustMetadata is a plain origin client. All three get 10-second timeouts in the
    /// constructor.
    /// </summary>
    private readonly HttpClient metadata, decision, trustMetadata;
    private readonly DeploymentTokenValidator validator;
    private readonly IdentityCredentialStore storage;
    private readonly IdentityJourney journey;
    private OidcClient? oidc;
    private string? accessToken, refreshToken, subject;
    private DateTimeOffset expires;
    private bool rememberedLogin;
    /// <summary>
    /// Non-null only while EnsureToken is redeeming a stored refresh token. The finally block there
    /// resets it.
    /// </summary>
    private RefreshAttempt? refreshAttempt;
    private OrdinaryCommandObservation? commandObservation;
    internal OrdinaryCommandObservation? CommandObservation => commandObservation;
    /// <summary>
    /// Only commands that OrdinaryCommandObservation supports get a fresh observation. Any other
    /// command clears the previous one, so later requests carry none.
    /// </summary>
    internal void BeginCommandObservation(ushort command) =>
        commandObservation = OrdinaryCommandObservation.Supports(command) ? new(command) : null;
    internal void ObserveCommandFailure(Exception failure) => commandObservation?.Failed(failure);
    internal byte[]? FinishCommandObservation(IdentityStage stage, ushort reply)
    {
        // Replies outside this set return null and leave the observation untouched. For 103, 105,
        // 107, 108 and 111 the observation is completed before it is finished for the stage; 106,
        // 110 and 199 finish it without completing.
        if (reply is not (103 or 105 or 106 or 107 or 108 or 110 or 111 or 199)) return null;
        if (reply is 103 or 105 or 107 or 108 or 111) commandObservation?.Complete();
        return commandObservation?.Finish(stage);
    }
    public string SessionBinding { get; private set; } = "";
    public string MaskedEmail { get; private set; } = "";
    public string VerifiedEmail { get; private set; } = "";

    /// <summary>
    /// Builds a handler bound to the issuer that reports to the journey. Each request gets the live
    /// refresh attempt, whose BeforeSend may open a refresh in storage, and the current command
    /// observation.
    /// </summary>
    private IdentityHttpBoundary IdentityBoundary(HttpMessageHandler? inner = null) =>
        new(deployment.Issuer, 262144, inner: inner, observation: journey,
            request: (request, cancel) => {
                if (refreshAttempt is { } attempt) {
                    request.Options.Set(RefreshAttemptKey, attempt);
                    attempt.BeforeSend(request, cancel);
                }
                OrdinaryCommandObservation.Attach(request, commandObservation, true);
            },
            failed: request => {
                if (request.Options.TryGetValue(RefreshAttemptKey, out var terminal)) terminal.ReadOnlyUnavailable(request);
            },
            transient: request => {
                if (request.Options.TryGetValue(RefreshAttemptKey, out var terminal)) terminal.TransientReadFailure(request);
            },
            response: (request, response) => OrdinaryCommandObservation.Response(request, response, true));

    public IdentitySession(IdentityDeployment value, string? credentialPath = null,
        IdentityJourney? observation = null)
    {
        // Checks run in order: deployment, platform, then key. When a key is rejected, every
        // crypto object opened so far is disposed before the throw.
        value.Validate();
        // The proof key lives in Windows CNG (Microsoft Software KSP).
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("The identity session's proof key is a Windows CNG key.");
        deployment = value;
        journey = observation ?? new IdentityJourney();
        key = CngKey.Open(value.KeyName, CngProvider.MicrosoftSoftwareKeyStorageProvider);
        // The key must be non-exportable, per-user, ECDSA P-256 and signing-only.
        if (key.ExportPolicy != CngExportPolicies.None || key.IsMachineKey
            || key.Algorithm != CngAlgorithm.ECDsaP256
            || key.KeyUsage != CngKeyUsages.Signing) { key.Dispose(); throw new CryptographicException(); }
        signer = new ECDsaCng(key);
        // The base64url JWK thumbprint of the public half must equal the deployment's configured
        // thumbprint, which ties the session to that one key.
        using var exported = ECDsa.Create(signer.ExportParameters(false));
        if (Base64UrlEncoder.Encode(JsonWebKeyConverter.ConvertFromECDsaSecurityKey(new ECDsaSecurityKey(exported))
            .ComputeJwkThumbprint()) != value.KeyThumbprint) { signer.Dispose(); key.Dispose(); throw new CryptographicException(); }
        proof = new(new ECDsaSecurityKey(signer));
        metadata = new(IdentityBoundary()) { Timeout = TimeSpan.FromSeconds(10) };
        // Decision traffic passes through the DPoP proof handler and then an origin-bound handler
        // that attaches and reads the command observation. Here the last argument is false; in the
        // issuer handler it is true.
        decision = new(new ProofTokenMessageHandler(proof,
            new OriginHttpBoundary(value.Origin,
                request: request => OrdinaryCommandObservation.Attach(request, commandObservation, false),
                response: (request, response) => OrdinaryCommandObservation.Response(request, response, false)))) {
            Timeout = TimeSpan.FromSeconds(10) };
        trustMetadata = new(new OriginHttpBoundary(value.Origin, true)) { Timeout = TimeSpan.FromSeconds(10) };
        validator = new(value, metadata, journey);
        // By default the credential file is named after the key thumbprint under local application
        // data, so each key keeps its own stored credential.
        storage = new(credentialPath ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "DorvoZa", "Authorization", value.KeyThumbprint + ".credential.bin"));
    }

    private OidcClient CreateClient(string redirect)
    {
        // Identity tokens must be signed, and profile loading and claim filtering are off. The
        // scope reads rememberedLogin, so that field must be set before this call.
        var options = new OidcClientOptions {
            Authority = deployment.Issuer, ClientId = deployment.Client, RedirectUri = redirect,
            Scope = deployment.LoginScope(rememberedLogin), FilterClaims = false, LoadProfile = false,
            IdentityTokenValidator = validator, DisablePushedAuthorization = true,
            Policy = { RequireIdentityTokenSignature = true },
        };
        options.Policy.Discovery.RequireHttps = true;
        // DPoP proofs from the same key go through two fresh issuer handlers.
        options.ConfigureDPoP(proof, IdentityBoundary(), IdentityBoundary());
        return new(options);
    }
    public bool SafeRestoreRetry { get; private set; }
    /// <summary>
    /// True only when all three identity strings and the access token are present and the token has
    /// not expired by the local clock.
    /// </summary>
    internal bool HasVerifiedIdentity() =>
        !string.IsNullOrEmpty(SessionBinding) && !string.IsNullOrEmpty(MaskedEmail)
            && !string.IsNullOrEmpty(VerifiedEmail) && !string.IsNullOrEmpty(accessToken)
            && DateTimeOffset.UtcNow < expires;

    public async Task<string> LoginAsync(CancellationToken cancel, bool remembered = false)
    {
        // Set before CreateClient, which reads it to pick the login scope.
        rememberedLogin = remembered;
        var broker = new IdentitySystemBrowser(deployment);
        await using (broker.ConfigureAwait(false))
        {
            oidc = CreateClient(broker.RedirectUri);
            // OidcClient 7 sends no nonce of its own: the one the validator expects goes as a
            // front-channel parameter.
            validator.ExpectedNonce = new OpenIdConnectProtocolValidator().GenerateNonce();
            // A fresh login has no expected subject; EnsureToken sets one from storage instead.
            validator.RefreshSubject = null;
            var pushed = await oidc.PrepareLoginAsync(new() { { "nonce", validator.ExpectedNonce } }, cancel);
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancel);
            // The browser wait is capped at 38 seconds for a remembered deployment and 70
            // otherwise. The same linked token also bounds the callback, refresh and validation
            // steps.
            timeout.CancelAfter(deployment.Remembered
                ? TimeSpan.FromSeconds(38) : TimeSpan.FromSeconds(70));
            IdentitySignInResult result;
            await journey.Mark(IdentityStage.BrowserWait, timeout.Token);
            // Only cancellation by the caller logs out. A timeout cancellation propagates without
            // clearing state.
            try { result = await broker.LoginAsync(new(pushed.StartUrl), timeout.Token); }
            catch (OperationCanceledException) when (cancel.IsCancellationRequested)
                { Logout(); throw; }
            using (result)
            {
                LoginResult login;
                await journey.Mark(IdentityStage.ClientCallback, timeout.Token);
                try
                {
                    // Cancellations whose message lacks "timeout" log out and rethrow. Those that
                    // mention it propagate without Logout.
                    login = await oidc!.ProcessResponseAsync(
                        broker.CompleteValidatedResultUrl(result.ResultUrl), pushed, cancellationToken: timeout.Token);
                }
                catch (OperationCanceledException error)
                    when (!error.Message.Contains("timeout", StringComparison.Ordinal))
                    { Logout(); throw; }
                if (login.IsError) throw new InvalidOperationException("no verified sign-in");
                // The login's refresh token is redeemed at once, and a reply without a new refresh
                // token fails the login. So a working refresh is proven before anything is stored,
                // and the redeemed access token, not the login's, becomes the session token.
                await journey.Mark(IdentityStage.RefreshProof, timeout.Token);
                var tokenResult = await metadata.RedeemRefreshTokenAsync(
                    oidc.Options.ProviderInformation.TokenEndpoint, login.RefreshToken, deployment.Client,
                    deployment.RefreshScope(rememberedLogin), remembered, timeout.Token);
                if (tokenResult.IsError || string.IsNullOrEmpty(tokenResult.RefreshToken))
                    throw new InvalidOperationException("provider refresh proof failed");
                accessToken = tokenResult.AccessToken;
                refreshToken = tokenResult.RefreshToken;
                // AccessTokenExpiration is read as Unix milliseconds.
                expires = DateTimeOffset.FromUnixTimeMilliseconds((long)tokenResult.AccessTokenExpiration);
                await journey.Mark(IdentityStage.IdentityValidation, timeout.Token);
                var identity = await validator.ValidateAccessTokenAsync(new() {
                    AccessToken = accessToken, IdentityToken = login.IdentityToken, ValidateLifetime = true }, timeout.Token);
                // Checks run in this order: sub, sid, email and normalized email, then audience,
                // azp and auth_time are matched against the deployment. The first empty or
                // mismatched value throws, and each property is assigned as its check runs.
                if (identity.IsError || string.IsNullOrEmpty(subject = identity.User.FindFirst("sub")?.Value)
                    || string.IsNullOrEmpty(SessionBinding = ClaimText.Token(identity.User.FindFirst("sid")?.Value))
                    || string.IsNullOrEmpty(MaskedEmail = ClaimText.Text(identity.User.FindFirst("email")?.Value))
                    || string.IsNullOrEmpty(VerifiedEmail = ClaimText.Text(ClaimText.CanonicalNormalizedEmail(
                        identity.User.FindFirst("https://example.test/normalized_email")?.Value)))
                    || !deployment.Matches(identity.User.FindAll("aud").Select(x => x.Value), identity.User.FindFirst("azp")?.Value, identity.User.FindFirst("auth_time")?.Value))
                    throw new InvalidOperationException("identity claims failed validation");
                // Storage is written only after every claim check passes, and the browser hears of
                // success only after that.
                Persist(subject!, refreshToken);
                await broker.CompleteAsync(true);
                return accessToken;
            }
        }
    }
    private void Persist(string verifiedSubject, string refresh)
    {
        // An empty refresh token clears the stored credential instead of saving. The login nonce
        // is saved so a later refresh can validate against it.
        if (string.IsNullOrEmpty(refresh)) { storage.Clear(); return; }
        storage.Save(new(deployment.Issuer, deployment.Client, verifiedSubject,
            deployment.KeyThumbprint, refresh, validator.ExpectedNonce!, rememberedLogin));
    }

    /// <summary>
    /// The comparison is strict: with 30 s left and a 30 s minimum this is false, so a refresh
    /// follows.
    /// </summary>
    internal static bool HasTokenHeadroom(DateTimeOffset until, DateTimeOffset now, TimeSpan minimum) =>
        until - now > minimum;

    private async Task EnsureToken(CancellationToken cancel, TimeSpan? minimumValidity = null)
    {
        // The in-memory token is reused only when token, binding and subject are all set and it
        // outlives the minimum. The minimum defaults to zero, which means merely unexpired.
        if (!string.IsNullOrEmpty(accessToken) && !string.IsNullOrEmpty(SessionBinding)
            && !string.IsNullOrEmpty(subject) && HasTokenHeadroom(
                expires, DateTimeOffset.UtcNow, minimumValidity ?? TimeSpan.Zero)) return;
        // With no stored credential the caller gets IdentityCredentialAbsentException. A
        // credential for another issuer, client or key gives InvalidDataException and is not used.
        var saved = storage.Load() ?? throw new IdentityCredentialAbsentException();
        if (saved.Issuer != deployment.Issuer || saved.Client != deployment.Client
            || saved.KeyThumbprint != deployment.KeyThumbprint) throw new InvalidDataException();
        var attempt = new RefreshAttempt(storage, saved);
        // Publishing the attempt lets the issuer handler hook every metadata and token request
        // below. The finally block clears it on every exit.
        refreshAttempt = attempt;
        try
        {
        await journey.Mark(IdentityStage.ProviderMetadata, cancel);
        var configuration = await validator.ConfigurationAsync(cancel);
        if (configuration.Issuer != deployment.Issuer || string.IsNullOrEmpty(configuration.TokenEndpoint))
            throw new InvalidOperationException("provider metadata failed validation");
        var requested = saved.RememberedLogin ? deployment.RememberedRefreshScopes : deployment.RefreshScopes;
        // The nonce and subject from the original login are restored, so the validator checks the
        // refreshed token against that sign-in.
        validator.ExpectedNonce = saved.Nonce;
        validator.RefreshSubject = saved.Subject;
        await journey.Mark(IdentityStage.RefreshProof, cancel);
        TokenResult result;
        try {
            result = await metadata.RedeemRefreshTokenAsync(configuration.TokenEndpoint, saved.RefreshToken, deployment.Client,
                requested, saved.RememberedLogin, cancel);
        }
        catch (Exception error) when (attempt.RetainCustody(error)) { throw new OperationCanceledException(); }
        // A reply without a new refresh token is an ordinary failure with a 1000 ms retry hint.
        if (result.IsError || string.IsNullOrEmpty(result.RefreshToken))
            throw new OrdinaryDecisionFailureException(1000);
        // The new refresh token is saved before the access token is validated, so storage holds
        // the latest token even if validation below throws. Persisted then lets RetainCustody
        // treat custody as validated.
        storage.Save(saved with { RefreshToken = result.RefreshToken });
        attempt.Persisted();
        SafeRestoreRetry = false;
        await journey.Mark(IdentityStage.IdentityValidation, cancel);
        var current = await validator.ValidateAccessTokenAsync(new() { AccessToken = result.AccessToken, ValidateLifetime = true }, cancel);
        // The subject must equal the stored one, and the other checks match LoginAsync. Any
        // failure is an ordinary failure with a 1000 ms hint.
        if (current.IsError || current.User.FindFirst("sub")?.Value != saved.Subject
            || string.IsNullOrEmpty(SessionBinding = ClaimText.Token(current.User.FindFirst("sid")?.Value))
            || string.IsNullOrEmpty(MaskedEmail = ClaimText.Text(current.User.FindFirst("email")?.Value))
            || string.IsNullOrEmpty(VerifiedEmail = ClaimText.Text(ClaimText.CanonicalNormalizedEmail(
                current.User.FindFirst("https://example.test/normalized_email")?.Value)))
            || !deployment.Matches(current.User.FindAll("aud").Select(x => x.Value),
                current.User.FindFirst("azp")?.Value, current.User.FindFirst("auth_time")?.Value))
            throw new OrdinaryDecisionFailureException(1000);
        // In-memory tokens change only after all checks pass, so a failed refresh keeps the
        // previous access token.
        accessToken = result.AccessToken; refreshToken = result.RefreshToken;
        subject = saved.Subject; rememberedLogin = saved.RememberedLogin;
        expires = DateTimeOffset.FromUnixTimeMilliseconds((long)result.AccessTokenExpiration);
        }
        finally { refreshAttempt = null; }
    }

    internal async Task<SignedAuthorityResponse> SignedAsync(ReadOnlyMemory<byte> body,
        SignedAuthorityPurpose purpose, CancellationToken cancel)
    {
        // The Decision purpose is refused here, since DecideAsync handles it. Oversize bodies are
        // refused before any token or network work.
        if (body.Length > deployment.MaximumCanonicalBytes || purpose == SignedAuthorityPurpose.Decision)
            throw new OrdinaryDecisionFailureException(250);
        // The whole call, token refresh included, is bounded by the metadata client's 10-second
        // timeout as well as the caller's token.
        using var deadline = CancellationTokenSource.CreateLinkedTokenSource(cancel);
        deadline.CancelAfter(metadata.Timeout);
        var canonical = body.ToArray();
        var assetTarget = false;
        if (purpose == SignedAuthorityPurpose.Asset)
        {
            // Asset bodies must validate against the current session binding before any token
            // work.
            if (AssetCanonicalRequest.Validate(canonical, SessionBinding) != 0)
                throw new OrdinaryDecisionFailureException(250);
            assetTarget = true;
        }
        // The token must outlive twice the purpose's deadline. For example, a 2000 ms deadline
        // requires more than 4 s of remaining lifetime.
        var allowance = TimeSpan.FromMilliseconds(protocol.PurposeLimits[(ushort)purpose].DeadlineMilliseconds)
            + TimeSpan.FromMilliseconds(protocol.PurposeLimits[(ushort)purpose].DeadlineMilliseconds);
        await EnsureToken(deadline.Token, allowance);
        using var attempt = new AssetHttpAttemptBudget(purpose == SignedAuthorityPurpose.Asset);
        HttpResponseMessage response;
        // Every purpose accepted here posts to the asset path. Timeouts, cancellations and HTTP
        // errors become an ordinary failure with a 250 ms hint. The transient flag is computed
        // with the caller's token, not the internal deadline.
        try { response = await decision.SendAsync(new(HttpMethod.Post, deployment.Origin + "/op/v1/asset") {
            Content = new ByteArrayContent(canonical) }, deadline.Token); }
        catch (Exception error) when (error is TimeoutException or OperationCanceledException or HttpRequestException)
            { throw new OrdinaryDecisionFailureException(250, OrdinaryDecisionFailureException.FromTransport(error, cancel).TransientNetwork); }
        // The server's Date header, or the local clock when it is absent, is passed to the parser
        // as the response time.
        using (response)
            return SignedAuthorityResponse.Parse(await response.Content.ReadAsByteArrayAsync(deadline.Token),
                response.StatusCode, purpose, deployment, SessionBinding,
                response.Headers.Date ?? DateTimeOffset.UtcNow, assetTarget);
    }

    internal Task<SignedAuthorityResponse> DecideAsync(ReadOnlyMemory<byte> canonical, CancellationToken cancel)
    {
        // Validation runs before any task exists, so a malformed request throws directly to the
        // caller rather than through the returned task.
        if (DecisionCanonicalRequest.Validate(canonical, SessionBinding) != 0)
            throw new OrdinaryDecisionFailureException(250);
        return DecideValidatedAsync(canonical, cancel);
    }

    internal Task<SignedAuthorityResponse> ControlAsync(ReadOnlyMemory<byte> canonical, CancellationToken cancel)
    {
        // Same synchronous check as DecideAsync, using the asset rules in ordinary-control mode.
        if (AssetCanonicalRequest.Validate(canonical, SessionBinding, ordinaryControl: true) != 0)
            throw new OrdinaryDecisionFailureException(250);
        return ControlValidatedAsync(canonical, cancel);
    }

    private async Task<SignedAuthorityResponse> ControlValidatedAsync(ReadOnlyMemory<byte> canonical, CancellationToken cancel)
    {
        // The size limit and 10-second deadline mirror SignedAsync. The token must outlive twice
        // the Control purpose's deadline.
        if (canonical.Length > deployment.MaximumCanonicalBytes) throw new OrdinaryDecisionFailureException(250);
        using var deadline = CancellationTokenSource.CreateLinkedTokenSource(cancel);
        deadline.CancelAfter(metadata.Timeout);
        var work = TimeSpan.FromMilliseconds(protocol.PurposeLimits[(ushort)SignedAuthorityPurpose.Control].DeadlineMilliseconds);
        await EnsureToken(deadline.Token, work + work);
        await journey.Mark(IdentityStage.DecisionReply, deadline.Token);
        HttpResponseMessage response;
        try
        {
            response = await decision.SendAsync(new(HttpMethod.Post,
                deployment.Origin + "/op/v1/control") { Content = new ByteArrayContent(canonical.ToArray()) },
                deadline.Token);
        }
        catch (Exception error) when (error is TimeoutException or OperationCanceledException or HttpRequestException)
            { throw new OrdinaryDecisionFailureException(250, OrdinaryDecisionFailureException.FromTransport(error, cancel).TransientNetwork); }
        using (response)
        {
            // The journey sees the response before its body is parsed.
            await journey.Receive(response, deadline.Token);
            return SignedAuthorityResponse.Parse(await response.Content.ReadAsByteArrayAsync(deadline.Token),
                response.StatusCode, SignedAuthorityPurpose.Control, deployment, SessionBinding,
                response.Headers.Date ?? DateTimeOffset.UtcNow, false, journey);
        }
    }

    private async Task<SignedAuthorityResponse> DecideValidatedAsync(ReadOnlyMemory<byte> canonical, CancellationToken cancel)
    {
        // Same flow as the control path, except for the decision endpoint and purpose and an
        // attempt budget held open around the send.
        if (canonical.Length > deployment.MaximumCanonicalBytes) throw new OrdinaryDecisionFailureException(250);
        using var deadline = CancellationTokenSource.CreateLinkedTokenSource(cancel);
        deadline.CancelAfter(metadata.Timeout);
        var work = TimeSpan.FromMilliseconds(protocol.PurposeLimits[(ushort)SignedAuthorityPurpose.Decision].DeadlineMilliseconds);
        await EnsureToken(deadline.Token, work + work);
        await journey.Mark(IdentityStage.DecisionReply, deadline.Token);
        using var attempt = new AssetHttpAttemptBudget(false);
        HttpResponseMessage response;
        try
        {
            response = await decision.SendAsync(new(HttpMethod.Post,
                deployment.Origin + "/op/v1/decision") { Content = new ByteArrayContent(canonical.ToArray()) },
                deadline.Token);
        }
        catch (Exception error) when (error is TimeoutException or OperationCanceledException or HttpRequestException)
            { throw new OrdinaryDecisionFailureException(250, OrdinaryDecisionFailureException.FromTransport(error, cancel).TransientNetwork); }
        using (response)
        {
            await journey.Receive(response, deadline.Token);
            return SignedAuthorityResponse.Parse(await response.Content.ReadAsByteArrayAsync(deadline.Token),
                response.StatusCode, SignedAuthorityPurpose.Decision, deployment, SessionBinding,
                response.Headers.Date ?? DateTimeOffset.UtcNow, false, journey);
        }
    }

    internal async Task<byte[]> AssetAsync(ReadOnlyMemory<byte> body, bool keys, ulong context,
        ulong sequence, byte[] nonce, CancellationToken cancel)
    {
        var signed = await SignedAsync(body, keys ? SignedAuthorityPurpose.AssetKeyset : SignedAuthorityPurpose.Asset, cancel);
        return keys ? AssetKeysetReply.Parse(signed, deployment, context, sequence, nonce).Canonical
            : AssetMasterResponse.Parse(signed, deployment, context, sequence, nonce);
    }

    internal async Task<SignedAuthorityResponse> FetchKeysetAsync(CancellationToken cancel)
    {
        // Fetched with a GET through the DPoP client using only the caller's token. There is no
        // EnsureToken call and no internal deadline.
        using var request = new HttpRequestMessage(HttpMethod.Get,
            deployment.Origin + "/.well-known/dorvoza/asset-keyset.bin");
        HttpResponseMessage response;
        try { response = await decision.SendAsync(request, cancel); }
        catch (Exception error) when (error is TimeoutException or OperationCanceledException or HttpRequestException)
            { throw new OrdinaryDecisionFailureException(250, OrdinaryDecisionFailureException.FromTransport(error, cancel).TransientNetwork); }
        using (response)
        {
            // The media type is checked before the body is read, and the status after. PromoteOnce
            // must also accept the parsed keyset, or the fetch fails.
            if (response.Content.Headers.ContentType?.MediaType != "application/dorvoza-asset-keyset")
                throw new OrdinaryDecisionFailureException(250);
            var reply = await response.Content.ReadAsByteArrayAsync(cancel);
            if (response.StatusCode != HttpStatusCode.OK)
                throw new OrdinaryDecisionFailureException(250);
            var parsed = AssetKeysetReply.Parse(SignedAuthorityResponse.Parse(reply, HttpStatusCode.OK,
                SignedAuthorityPurpose.AssetKeyset, deployment, SessionBinding), deployment);
            if (!AssetProtection.PromoteOnce(parsed.Canonical))
                throw new OrdinaryDecisionFailureException(250);
            return parsed.Signed;
        }
    }

    /// <summary>
    /// Returns the in-memory token or refreshes from storage. Exceptions from EnsureToken pass
    /// through unchanged.
    /// </summary>
    public async Task<string> ResumeAsync(CancellationToken cancel)
    {
        await EnsureToken(cancel);
        return accessToken!;
    }

    public void Logout()
    {
        // Clears memory and deletes the stored credential without contacting the provider. The CNG
        // key is kept.
        rememberedLogin = false;
        SafeRestoreRetry = false;
        SessionBinding = MaskedEmail = VerifiedEmail = ""; accessToken = refreshToken = null; subject = null;
        storage.Clear();
    }

    public async Task<IdentityRevocationState> LogoutAsync(CancellationToken cancel)
    {
        try
        {
            // Only the in-memory refresh token is revoked. If none is loaded nothing is sent, but
            // the finally block still clears local state.
            if (string.IsNullOrEmpty(refreshToken)) return IdentityRevocationState.NotAttempted;
            using var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancel);
            timeout.CancelAfter(metadata.Timeout);
            await journey.Mark(IdentityStage.Revocation, timeout.Token);
            // Discovery and revocation share one 10-second budget. Any exception reports
            // Unavailable, and Logout runs whatever the outcome.
            var configuration = await validator.ConfigurationAsync(timeout.Token);
            return await IdentityRevocation.RevokeAsync(metadata, configuration, deployment,
                refreshToken, timeout.Token);
        }
        catch (Exception) { return IdentityRevocationState.Unavailable; }
        finally { Logout(); }
    }

    public void Dispose()
    {
        // Clears in-memory identity and releases the clients and key but leaves the stored
        // credential, so a later session can resume from it.
        SessionBinding = MaskedEmail = VerifiedEmail = ""; accessToken = refreshToken = null; subject = null;
        trustMetadata.Dispose(); decision.Dispose(); metadata.Dispose(); signer.Dispose(); key.Dispose();
    }
}
