using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Principal;
using DorvoZa.Update;

namespace DorvoZa.Identity;

// What the broker child (DorvoZa.Identity.Program.Main) calls besides the session, the channel and
// the workers.

public static partial class AppIdentity
{
    /// <summary>The parent's pipe when DORVOZA_IDENTITY_PIPE names none.</summary>
    public const string IdentityPipeName = "DorvoZa.Identity";
}

/// <summary>A channel over no stream: the journey's channel until the parent's channel exists.</summary>
internal static class EmptyIdentityChannel
{
    public static readonly IdentityChannel Instance = new(Stream.Null, CancellationToken.None);
}

internal static class BrokerParentProtocol
{
    internal static NotSupportedException Absent(string what) =>
        new("The broker parent's " + what + " is not part of this project.");
}

internal static partial class IdentityHost
{
    /// <summary>The child's command loop: it serves the parent's commands until the lifetime ends.</summary>
    public static Task Run(Func<bool, Task> execute, Action<IdentityStage> enter, string pipe, long parent,
        string updateVersion, string protocolFingerprintHex, string assetsVersion, string publicationSha256Hex,
        int criticalObservationDataVersion, string assetFingerprintHex, string currentRelease, Action<bool> complete,
        CancellationToken lifetime, Func<ReadOnlyMemory<byte>, CancellationToken, Task<ReadOnlyMemory<byte>>> edge,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task> exchange, Func<CancellationToken, Task<ushort>> readiness,
        Func<ulong, IdentityChannel, CancellationToken, Task<bool>> establishFinanceEpoch,
        Func<ReadOnlyMemory<byte>, Task> completeUpdate, Func<ReadOnlyMemory<byte>, Task<ReadOnlyMemory<byte>>> manifest,
        Func<ReadOnlyMemory<byte>, ReadOnlyMemory<byte>, CancellationToken, Task<bool>> chooseFinance,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task> writeAsset, Action<ReadOnlyMemory<byte>> publishCatalog,
        Func<byte[], CancellationToken, Task> acknowledgeKeyset, string iconSha256, ReadOnlyMemory<byte> iconBytes,
        int iconVersion, string screensSha256, ReadOnlyMemory<byte> screensBytes, int screensVersion, string modelSha256,
        ReadOnlyMemory<byte> modelBytes, int modelVersion) =>
        throw BrokerParentProtocol.Absent("command loop");

    /// <summary>Runs one parent command on the session.</summary>
    public static Task Execute(IdentityChannel channel, IdentitySession session, Func<int, bool> record, bool final,
        IdentityJourney journey, CancellationToken cancel) =>
        throw BrokerParentProtocol.Absent("command set");
}

/// <summary>A verified policy completion the parent announced and the child waits for.</summary>
internal sealed record PolicyCompletion(byte Protocol, byte[] Registration, DateTimeOffset ExpiresAt);

internal static class AuthenticatorDecisions
{
    /// <summary>The completion waited for; none until the parent announces one.</summary>
    public static PolicyCompletion? PendingPolicyCompletion { get; private set; }

    public static bool VerifyUnlock(ReadOnlyMemory<byte> body) => throw BrokerParentProtocol.Absent("unlock assertion");

    /// <summary>Resumes the decisions the restored session left open and serves the later ones.</summary>
    public static void Resume(IdentityChannel channel, IdentitySession session, UpdateWorker release, ModelWorker model,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task<bool>> unlock,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task<bool>> biometricCompletion,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task<bool>> fastConfirm,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task<bool>> biometricConfirm,
        Func<ReadOnlyMemory<byte>, CancellationToken, Task<bool>> identity,
        Action<ReadOnlyMemory<byte>> recordUpdate, Func<ulong, Task<bool>> establishFinanceEpoch, CancellationToken token) =>
        throw BrokerParentProtocol.Absent("authenticator decisions");

    public static bool CompleteGeneratedPolicy(IdentityChannel channel, IdentitySession session,
        ReadOnlyMemory<byte> manifest, ReadOnlyMemory<byte> attestation) =>
        throw BrokerParentProtocol.Absent("generated policy");
}

internal static class AutomaticUpdate
{
    public static void RecordVerified(IdentityChannel channel, ReadOnlyMemory<byte> update, CancellationToken cancel) =>
        throw BrokerParentProtocol.Absent("update record");

    public static void Run(IdentityChannel channel, IdentitySession session, UpdateWorker release, CancellationToken cancel) =>
        throw BrokerParentProtocol.Absent("automatic update schedule");
}

/// <summary>
/// The purchase side of the session: every choice and epoch is refused, and a contradicted decision
/// is dropped.
/// </summary>
internal static class Finance
{
    public static void RejectContradictedDecision(IdentityChannel channel, ReadOnlyMemory<byte> decision, CancellationToken cancel) { }

    public static Task<bool> Choose(IdentityChannel channel, ReadOnlyMemory<byte> passport, ReadOnlyMemory<byte> authority,
        CancellationToken cancel) => Task.FromResult(false);

    public static Task<bool> EstablishObservedEpoch(ulong epoch, IdentityChannel channel, CancellationToken cancel) =>
        Task.FromResult(false);
}

internal static class SignedManifestInstaller
{
    public static Task<bool> Prepare(IdentityChannel channel, IdentitySession session, UpdateRelease update, CancellationToken cancel) =>
        Task.FromException<bool>(BrokerParentProtocol.Absent("signed install manifest"));

    public static Action<ReadOnlyMemory<byte>> RootPublicationSink(IdentitySession session) =>
        _ => throw BrokerParentProtocol.Absent("root publication");

    public static Action<ReadOnlyMemory<byte>> TransactionPublicationSink(IdentitySession session) =>
        _ => throw BrokerParentProtocol.Absent("transaction publication");
}

internal static class Transport
{
    public static Task<bool> CheckForUpdate(ReadOnlyMemory<byte> passport, CancellationToken cancel) =>
        Task.FromException<bool>(BrokerParentProtocol.Absent("update transport"));
}

internal static class UpdateCompletion
{
    public static Task Record(IdentityChannel channel, ReadOnlyMemory<byte> request, CancellationToken cancel) =>
        Task.FromException(BrokerParentProtocol.Absent("update completion"));
}

internal static class UpdateVerifier
{
    public static Task<ReadOnlyMemory<byte>> ReadDeviceManifest(IdentityChannel channel, ReadOnlyMemory<byte> request, CancellationToken cancel) =>
        Task.FromException<ReadOnlyMemory<byte>>(BrokerParentProtocol.Absent("device manifest"));
}

internal static class ControlIdentity
{
    /// <summary>The logon session (LUID) of this process's token: Windows only.</summary>
    public static ulong CurrentOwnerLogonId()
    {
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("The owner logon check reads a Windows logon session.");
        using var identity = WindowsIdentity.GetCurrent();
        // TOKEN_STATISTICS: TokenId (LUID), then AuthenticationId (LUID), the logon session.
        var buffer = new byte[56];
        if (!GetTokenInformation(identity.Token, 10, buffer, buffer.Length, out _))
            throw new System.ComponentModel.Win32Exception();
        return BitConverter.ToUInt64(buffer, 8);
    }

    public static ReadOnlyMemory<byte> LocalDiscard() => throw BrokerParentProtocol.Absent("discard frame");

    public static ReadOnlyMemory<byte> RefreshRejected() => throw BrokerParentProtocol.Absent("refresh-rejected frame");

    [DllImport("advapi32.dll", SetLastError = true)]
    private static extern bool GetTokenInformation(IntPtr token, int informationClass, byte[] information, int length, out int returned);
}

internal static class ControlPolicy
{
    public static ReadOnlyMemory<byte> VerifyManifest(ReadOnlyMemory<byte> manifest, ReadOnlyMemory<byte> passport,
        ulong verifierSequence, string audience) => throw BrokerParentProtocol.Absent("policy manifest");

    public static ReadOnlyMemory<byte> VerifyAttestation(ReadOnlyMemory<byte> attestation, ReadOnlyMemory<byte> manifest) =>
        throw BrokerParentProtocol.Absent("policy attestation");
}

/// <summary>A biometric policy completion: its header, then the manifest, then the attestation.</summary>
internal sealed record BiometricCompletion(byte Protocol, byte[] Registration, DateTimeOffset ExpiresAt, int ManifestLength,
    (uint manifestLength, ulong verifierSequence, uint attestationLength) Header)
{
    public static BiometricCompletion Verify(ReadOnlyMemory<byte> body) => throw BrokerParentProtocol.Absent("biometric completion");

    public bool Matches(byte protocol, byte[] registration, DateTimeOffset expiresAt) =>
        Protocol == protocol && Registration.AsSpan().SequenceEqual(registration) && ExpiresAt == expiresAt;
}

internal sealed class FastConfirm
{
    private FastConfirm() { }
    public byte[] Nonce { get; private init; } = [];
    public string Operation { get; private init; } = "";
    public string Target { get; private init; } = "";
    public DateTimeOffset ExpiresAt { get; private init; }
    public ReadOnlyMemory<byte> Encoded { get; private init; }

    public static FastConfirm Decode(ReadOnlyMemory<byte> body) => throw BrokerParentProtocol.Absent("fast-confirm checkpoint");

    public bool Approve() => throw BrokerParentProtocol.Absent("fast-confirm approval");
}

internal sealed class BiometricConfirm
{
    private BiometricConfirm() { }
    public uint SettlementVersion { get; private init; }
    public byte[] OperationHash { get; private init; } = [];
    public bool NonHuman { get; private init; }
    public bool Canceled { get; private init; }
    public byte[] Nonce { get; private init; } = [];
    public string Operation { get; private init; } = "";
    public string Target { get; private init; } = "";
    public DateTimeOffset ExpiresAt { get; private init; }
    public ReadOnlyMemory<byte> Encoded { get; private init; }

    public static BiometricConfirm Decode(ReadOnlyMemory<byte> body) => throw BrokerParentProtocol.Absent("biometric checkpoint");

    public bool Approve(byte[] verification) => throw BrokerParentProtocol.Absent("biometric approval");
}

/// <summary>The settlement the child is acting on; none until the parent starts one.</summary>
internal static class Release
{
    public static bool WithinAction { get; private set; }
    public static uint Version => throw BrokerParentProtocol.Absent("settlement version");

    public static byte[]? VerificationTranscriptSha256(byte[] operationHash, bool nonHuman, bool canceled) =>
        throw BrokerParentProtocol.Absent("verification transcript");
}

internal static class UserEntity
{
    public static string ProtocolFingerprintHex => throw BrokerParentProtocol.Absent("protocol fingerprint");

    public static ReadOnlyMemory<byte> SignPassport(ReadOnlyMemory<byte> passport) => throw BrokerParentProtocol.Absent("passport receipt");
}

internal static class BibloRecords
{
    public static void Parse(byte[] frame) => throw BrokerParentProtocol.Absent("record frame");
}

internal static class Event
{
    public static string CurrentPublicationSha256AsHex => throw BrokerParentProtocol.Absent("event publication");
    public static int CriticalObservationDataVersion => throw BrokerParentProtocol.Absent("observation data version");
}

/// <summary>The icon the parent shows for this child; there is none.</summary>
internal static class Icon
{
    public static string CurrentSha256AsHex => throw BrokerParentProtocol.Absent("icon");
    public static ReadOnlyMemory<byte> Value => throw BrokerParentProtocol.Absent("icon");
    public static int Version => throw BrokerParentProtocol.Absent("icon");
}

/// <summary>The screens the parent shows for this child; there are none.</summary>
internal static class Screens
{
    public static string CurrentSha256AsHex => throw BrokerParentProtocol.Absent("screens");
    public static ReadOnlyMemory<byte> Value => throw BrokerParentProtocol.Absent("screens");
    public static int Version => throw BrokerParentProtocol.Absent("screens");
}

// Nested in Program: a class named Model beside the namespace DorvoZa.Identity.Model can't be.
internal static partial class Program
{
    internal static class Model
    {
        public static int Version => throw BrokerParentProtocol.Absent("model version");
    }
}

internal sealed record TransientDiagnostic(byte[] Bytes);

/// <summary>A controlled end of an interactive access: how far it got and how it ended.</summary>
internal sealed class InteractiveAccessException : Exception
{
    public AssetResponsePhase Phase { get; init; }
    public IReadOnlyList<TransientDiagnostic> Transient { get; init; } = [];
    public IdentityFailure Failure { get; init; }
    public IdentityStage Stage { get; init; }
    public bool IsCanceled { get; init; }
    public int ExitCode { get; init; }
}

/// <summary>Diagnostics that may hold secrets go to the trace listeners only, never to the parent.</summary>
internal static class SensitiveDiagnostics
{
    public static void PublishTransient(byte[] bytes) => Trace.WriteLine($"identity transient diagnostic: {bytes.Length} bytes");

    public static void PublishFailureDetail(IdentityFailure failure) => Trace.WriteLine("identity failure: " + failure.Message());
}
