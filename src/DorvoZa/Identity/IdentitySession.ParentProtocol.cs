namespace DorvoZa.Identity;

/// <summary>A recovery decision the parent recorded for this session.</summary>
internal sealed record IdentityRecoveryDecision(bool PolicyWillChange);

/// <summary>
/// The members the broker child (DorvoZa.Identity.Program) calls.
/// </summary>
internal sealed partial class IdentitySession : IAsyncDisposable
{
    private static NotSupportedException ParentProtocolAbsent(string what) =>
        new("The broker parent's " + what + " is not part of this project.");

    /// <summary>
    /// Restores the session the parent hands over. The proof key is a Windows CNG key, so elsewhere
    /// this ends in PlatformNotSupportedException.
    /// </summary>
    public static Task<IdentitySession> Restore(IdentityChannel channel, Action<ReadOnlyMemory<byte>> recordUpdate,
        Action<ReadOnlyMemory<byte>> rejectDecision, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("The identity session's proof key is a Windows CNG key.");
        throw ParentProtocolAbsent("identity deployment");
    }

    public ReadOnlyMemory<byte> FailureReply() => throw ParentProtocolAbsent("failure reply");

    public (ushort Status, ReadOnlyMemory<byte> Body) AssetFailureReply(ushort command, ulong context,
        ulong sequence, byte[] nonce, Exception error) => throw ParentProtocolAbsent("asset failure reply");

    public ReadOnlyMemory<byte> Passport => throw ParentProtocolAbsent("passport");

    public ReadOnlyMemory<byte> FirstPassport() => throw ParentProtocolAbsent("passport");

    public bool OwnerMatches(ulong logonId) => throw ParentProtocolAbsent("owner record");

    public string Audience => throw ParentProtocolAbsent("control audience");

    public Func<CancellationToken, Task<ushort>> AccountReadiness(
        Func<ReadOnlyMemory<byte>, CancellationToken, Task<ushort>> edge, CancellationToken cancel) =>
        throw ParentProtocolAbsent("account readiness request");

    public IdentityRecoveryDecision? RecoveryDecision => throw ParentProtocolAbsent("recovery decision");

    public ReadOnlyMemory<byte> RecordedUpdate() => throw ParentProtocolAbsent("recorded update");

    public void RecordBiometricRecovery(ReadOnlyMemory<byte> body) => throw ParentProtocolAbsent("biometric recovery record");

    /// <summary>A session is complete once it holds a verified, unexpired identity.</summary>
    public bool Complete() => HasVerifiedIdentity();

    /// <summary>Sends the open command observation, once, as a frame of kind 196.</summary>
    public async Task EmitDiagnostics(IdentityChannel channel, CancellationToken cancel)
    {
        if (Interlocked.Exchange(ref commandObservation, null)?.Finish(IdentityStage.Complete) is { } record)
            await channel.WriteAsync(OrdinaryCommandObservation.Kind, record, cancel).ConfigureAwait(false);
    }

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}
