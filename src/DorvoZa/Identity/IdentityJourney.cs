using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity;

internal enum IdentityJourneyPhase : byte
{
    None,
    Validating,
}

/// <summary>
/// Records how far one sign-in, refresh or signed call got: the stage marked last, the phase
/// inside it and the failure it ended in. A failure is classified
/// from the exception, and a validation failure tagged with ValidationFailure keeps its tag.
/// </summary>
internal sealed class IdentityJourney
{
    private const string FailureKey = "DorvoZa.Identity.Failure";
    private readonly IdentityChannel? channel;
    private readonly Func<bool>? identityCommand;

    public IdentityJourney() { }

    /// <summary>The broker child's journey: tied to its parent channel and its command gate.</summary>
    public IdentityJourney(IdentityChannel channel, Func<bool> identityCommand)
    {
        this.channel = channel;
        this.identityCommand = identityCommand;
    }

    public IdentityStage Stage { get; private set; }
    public IdentityJourneyPhase CurrentPhase { get; private set; }
    public bool Opened { get; private set; }
    public bool? Completed { get; private set; }
    public IdentityFailure Failure { get; private set; }
    public IdentityRevocationState Revocation { get; private set; }

    /// <summary>A stage is entered only while the caller still waits for it.</summary>
    public Task Mark(IdentityStage stage, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        Enter(stage);
        return Task.CompletedTask;
    }

    public void Enter(IdentityStage stage)
    {
        Stage = stage;
        CurrentPhase = IdentityJourneyPhase.None;
    }

    public Task Receive(HttpResponseMessage response, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        return Task.CompletedTask;
    }

    public void Phase(IdentityJourneyPhase phase) => CurrentPhase = phase;

    public void BrowserOpened() => Opened = true;

    public void Complete(bool verified) => Completed = verified;

    public Task Drop(IdentityStage stage, IdentityFailure failure, IdentityRevocationState revocation)
    {
        Stage = stage;
        Failure = failure;
        Revocation = revocation;
        return Task.CompletedTask;
    }

    /// <summary>
    /// Tags the exception with the failure it stands for (classified from the exception when none
    /// is given) and returns it, so the caller can throw it.
    /// </summary>
    public static Exception ValidationFailure(Exception error, IdentityFailure? failure = null)
    {
        error.Data[FailureKey] = failure ?? Classify(error);
        return error;
    }

    public static IdentityFailure Classify(Exception error) => error switch
    {
        _ when error.Data[FailureKey] is IdentityFailure tagged => tagged,
        OperationCanceledException when error.InnerException is TimeoutException => IdentityFailure.Timeout,
        OperationCanceledException => IdentityFailure.Cancelled,
        TimeoutException => IdentityFailure.Timeout,
        HttpRequestException => IdentityFailure.Transport,
        OrdinaryDecisionFailureException { TransientNetwork: true } => IdentityFailure.Transport,
        OrdinaryDecisionFailureException => IdentityFailure.RefreshRejected,
        SecurityTokenSignatureKeyNotFoundException => IdentityFailure.SigningKey,
        SecurityTokenInvalidSignatureException => IdentityFailure.TokenSignature,
        SecurityTokenInvalidAlgorithmException => IdentityFailure.TokenAlgorithm,
        SecurityTokenInvalidIssuerException => IdentityFailure.TokenIssuer,
        SecurityTokenInvalidAudienceException => IdentityFailure.TokenAudience,
        SecurityTokenExpiredException or SecurityTokenNotYetValidException
            or SecurityTokenNoExpirationException or SecurityTokenInvalidLifetimeException => IdentityFailure.TokenLifetime,
        OpenIdConnectProtocolInvalidNonceException => IdentityFailure.Nonce,
        SecurityTokenMalformedException => IdentityFailure.TokenFormat,
        SecurityTokenException or OpenIdConnectProtocolException => IdentityFailure.TokenInvalid,
        _ => IdentityFailure.Invalid,
    };
}

internal static class IdentityFailureText
{
    /// <summary>The failure's text as it is reported; it names the failure and nothing else.</summary>
    public static string Message(this IdentityFailure failure) => failure switch
    {
        IdentityFailure.None => "no identity failure",
        IdentityFailure.TokenInvalid => "identity token failed validation",
        IdentityFailure.AccessValidation => "access token failed validation",
        IdentityFailure.SubjectMismatch => "token subject does not match the signed-in subject",
        _ => "identity failure: " + failure,
    };
}
