/*
 * Drives a private update session for an IPC channel: each command is checked for body length,
 * given a deadline, routed to check, download, prepare or retain, and answered with a result code
 * and percentage. Check, Prepare and Retain share state in the worker's fields (release, parts,
 * job, the held package and the retain flag), so a command depends on earlier commands having set
 * that state. A background heartbeat reports progress while a command runs. UpdateSignature
 * verifies Ed25519 signatures over data, streams and expected digests, and accepts only the mode
 * that verifies software downloads.
 */
using DorvoZa.Identity;
using Microsoft.Win32.SafeHandles;
using NetSparkleUpdater;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;

namespace DorvoZa.Update;

internal sealed partial class UpdateSignature(byte[] publicKey) : ISignatureVerifier
{
    /// <summary>
    /// The spread copies the key, so later changes to the caller's array do not affect
    /// verification; a null key becomes an empty array.
    /// </summary>
    private readonly byte[] spki = publicKey is null ? [] : [.. publicKey];
    internal CancellationToken OperationCancellation { get; set; }

    /// <summary>
    /// Any other mode throws, so the verifier cannot be switched to a weaker mode.
    /// </summary>
    public SecurityMode SecurityMode { get => SecurityMode.OnlyVerifySoftwareDownloads; set { if (value is not SecurityMode.OnlyVerifySoftwareDownloads) throw new InvalidOperationException("Strict update verification is mandatory"); } }

    internal static byte[] Decode(string text, bool sidecar = false) => CanonicalEd25519.DecodeBase64(text, 64, sidecar);
    public bool HasValidKeyInformation() => UpdateTransparency.ValidEd25519SpkiPublicKey(spki);

    /// <summary>
    /// Empty or null data is Invalid before any signature work is done.
    /// </summary>
    public ValidationResult VerifySignature(string? signature, byte[] dataToVerify)
        => dataToVerify is { Length: > 0 } && UpdateTransparency.VerifyEmbeddedEd25519(spki, signature, dataToVerify)
            ? ValidationResult.Valid : ValidationResult.Invalid;
    /// <summary>
    /// The stream must be seekable and at position 0, so a partly read stream is Invalid rather
    /// than hashed from the middle.
    /// </summary>
    internal ValidationResult Verify(string? signature, Stream stream) => stream.CanSeek && stream.Position == 0 && Digest(stream) is { } hash && UpdateTransparency.VerifyEmbeddedEd25519(spki, signature, hash) ? ValidationResult.Valid : ValidationResult.Invalid;
    internal bool VerifyExpectedDigest(string? signature, string? expectedDigest) => expectedDigest is not null && VerifyExpectedDigest(spki, signature, expectedDigest);

    /// <summary>
    /// Reads the whole file into memory; an empty file is Invalid through the length check in
    /// VerifySignature.
    /// </summary>
    public ValidationResult VerifySignatureOfFile(string? signature, string binaryPath) { byte[]? data = File.ReadAllBytes(binaryPath); return VerifySignature(signature, data); }

    /// <summary>
    /// The string is treated as the expected digest, not as signed data.
    /// </summary>
    public ValidationResult VerifySignatureOfString(string? signature, string? data) => data is not null && VerifyExpectedDigest(signature, data) ? ValidationResult.Valid : ValidationResult.Invalid;
}
internal sealed partial class UpdateWorker : IDisposable
{
    internal const ushort CheckCommand = 20, DownloadCommand = 21, PrepareCommand = 22, ValidateCommand = 23, RetainCommand = 24, StartupCheckCommand = 25;
    internal const ushort ProgressReply = 197, Reply = 120;
    private readonly UpdateTrust trust;
    private readonly string root;
    private readonly UpdateDirectoryCustody custody;
    private readonly PrivateDownloadRoot privateRoot;
    private readonly UpdateHistory history;
    private UpdateEngine? engine;
    private UpdateRelease? release;
    private PackageArtifact? artifact;
    private PackageParts? parts;
    private string? job;
    private string? jobId;
    private FileStream? heldPackage;
    private volatile byte phase;
    private volatile byte percentage;
    private int downloads;
    private bool retain, prepared;
    private long requiredFree;

    internal UpdateWorker()
    {
        // Sends console output to a null writer, so writes to Console from this process are
        // discarded.
        Console.SetOut(TextWriter.Null);
        using Stream policyStream = typeof(UpdateWorker).Assembly.GetManifestResourceStream("DorvoZa.Update.Trust") ?? throw new InvalidDataException("Missing embedded update policy");
        // A missing embedded policy throws here, so no worker exists without a trust policy.
        trust = UpdateTrust.Load(policyStream);
        root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "Updates");
        privateRoot = new PrivateDownloadRoot(root, true);
        custody = privateRoot.Custody;
        // The history format tag depends on the policy's release-source flag.
        history = new UpdateHistory(root, trust.KeyId, IdentityCredentialStore.Protect, trust.GitHubReleases ? "client-index-v2" : "feed-v1");
    }

    internal static bool IsCommand(ushort kind) => kind is CheckCommand or DownloadCommand or PrepareCommand or ValidateCommand or RetainCommand or StartupCheckCommand;

    private static uint WindowsBuild() => NativeUpdateOs.SupportedBuild();
    private static string InstalledImage()
    {
        // The full base directory is checked by ExternalNotice before the native check resolves
        // the installed path.
        string? processBase = AppContext.BaseDirectory, path = Path.GetFullPath(processBase);
        UpdateScratch.ExternalNotice(path, "invalid installed image path");
        return NativeUpdateOs.VerifiedInstallationPath(path);
    }

    internal async Task Handle(ushort command, byte[] body, IdentityChannel channel, CancellationToken lifetime)
    {
        using CancellationTokenSource requestDeadline = CancellationTokenSource.CreateLinkedTokenSource(lifetime), terminal = CancellationTokenSource.CreateLinkedTokenSource(lifetime);
        // replyPhase holds the percentage from before the command, so the final reply reports the
        // starting value.
        Task keepAlive; byte replyPhase = percentage;
        // Keep a watchdog alive while the operation has not completed. The
        // visible percentage remains the last committed value, not a guess.
        keepAlive = Task.Run(async () =>
        {
            using PeriodicTimer heartbeat = new(TimeSpan.FromSeconds(IdentityHost.OperationWatchdogSeconds));
            while (await heartbeat.WaitForNextTickAsync(terminal.Token).ConfigureAwait(false)) await channel.SendAsync(ProgressReply, [ReplyCode.Busy, percentage]).ConfigureAwait(false);
        }, terminal.Token);
        try
        {
            // Download and Prepare need a 33-byte body, Validate 32, every other command an empty
            // one; a mismatch is an InvalidDataException and gets an error reply with percentage
            // 0.
            if (body.Length != (command == DownloadCommand ? 33 : command == PrepareCommand ? 33 : command == ValidateCommand ? 32 : 0)) throw new InvalidDataException();

            replyPhase = percentage;
            TimeSpan commandDeadline;
            if (command == PrepareCommand) { commandDeadline = TimeSpan.FromMinutes(25); requestDeadline.CancelAfter(commandDeadline); }
            else if (command == DownloadCommand) { commandDeadline = TimeSpan.FromMinutes(15); requestDeadline.CancelAfter(commandDeadline); }
            else
            {
                commandDeadline = TimeSpan.FromMinutes(20);
                requestDeadline.CancelAfter(commandDeadline);
            }
            // Validate and Retain both go to Retain.
            byte result = command == CheckCommand || command == StartupCheckCommand ? await Check(requestDeadline.Token).ConfigureAwait(false)
                : command == DownloadCommand ? await Download(requestDeadline.Token).ConfigureAwait(false)
                : command == PrepareCommand ? await Prepare(requestDeadline.Token).ConfigureAwait(false) : Retain();
            // The third byte is 1 only on Success with a release that the trust policy still
            // serves.
            await channel.SendAsync(Reply, [result, replyPhase, result == ReplyCode.Success && release is not null && trust.ManifestServes(release, lifetime) ? (byte)1 : (byte)0]).ConfigureAwait(false);
        }
        catch (HttpRequestException) { await channel.SendAsync(Reply, [ReplyCode.Unavailable, percentage]).ConfigureAwait(false); }
        catch (OperationCanceledException) when (lifetime.IsCancellationRequested) { await channel.SendAsync(Reply, [command == StartupCheckCommand ? ReplyCode.Success : ReplyCode.Unavailable, percentage]).ConfigureAwait(false); }
        catch (UpdateHistoryException) { await channel.SendAsync(Reply, [ReplyCode.Activation, percentage]).ConfigureAwait(false); }
        catch (InvalidDataException ex) when (ex.Message == "Install selection requires Administrator approval") { await channel.SendAsync(Reply, [ReplyCode.AdministratorRequired, percentage]).ConfigureAwait(false); }
        catch (InvalidDataException ex) when (ex.Message == "No signed release is available") { await channel.SendAsync(Reply, [ReplyCode.NoRelease, percentage]).ConfigureAwait(false); }
        catch (InvalidDataException ex) when (ex.Message == "No private update session") { await channel.SendAsync(Reply, [ReplyCode.NoSession, percentage]).ConfigureAwait(false); }
        catch (InvalidDataException) { await channel.SendAsync(Reply, [command == PrepareCommand || command == DownloadCommand || command == ValidateCommand || command == RetainCommand ? ReplyCode.Integrity : ReplyCode.Unavailable, 0]).ConfigureAwait(false); }
        catch (OperationCanceledException) when (job is not null) { replyPhase = percentage; await channel.SendAsync(Reply, [command == StartupCheckCommand ? ReplyCode.Success : ReplyCode.Busy, replyPhase]).ConfigureAwait(false); }
        catch (OperationCanceledException) when (requestDeadline.IsCancellationRequested) { await channel.SendAsync(Reply, [ReplyCode.TimedOut, percentage]).ConfigureAwait(false); }
        catch (OperationCanceledException) { await channel.SendAsync(Reply, [ReplyCode.Unavailable, percentage]).ConfigureAwait(false); }
        catch (Exception ex) { SecureLog.Exception(ex, "private update request"); await channel.SendAsync(Reply, [command == DownloadCommand || command == ValidateCommand || command == RetainCommand ? ReplyCode.Integrity : ReplyCode.Unavailable, 0]).ConfigureAwait(false); }
        finally { terminal.Cancel(); try { await keepAlive.ConfigureAwait(false); } catch (Exception ex) when (ex is IOException or OperationCanceledException) { } }
    }

    private async Task<byte> Check(CancellationToken cancel)
    {
        UpdateScratch.DeleteDirectChildren(root);
        // Clearing before the fetch means a failed fetch leaves no stale release behind.
        release = null;
        release = await trust.GetLatestAsync(InstalledImage(), cancel).ConfigureAwait(false);
        if (release is null)
        {
            SecureLog.Event(PayloadClientUpdates.SafeNoRelease, "verified feed contains no newer release");
            return ReplyCode.NoRelease;
        }
        SecureLog.Event(PayloadClientUpdates.SafeAvailable, release.Version.ToString());
        return ReplyCode.Success;
    }

    private async Task<byte> Prepare(CancellationToken cancel)
    {
        // If any of these is unset the ArgumentNullException reaches Handle's general catch, so
        // Prepare replies Unavailable with 0.
        ArgumentNullException.ThrowIfNull(release); ArgumentNullException.ThrowIfNull(artifact); ArgumentNullException.ThrowIfNull(parts); ArgumentNullException.ThrowIfNull(engine);
        ArgumentNullException.ThrowIfNull(job); ArgumentNullException.ThrowIfNull(jobId);
        SafeFileHandle subjectHandle = heldPackage!.SafeFileHandle;

        bool prepared = this.prepared, settled = false;
        try
        {
            await TaskDelay(50, cancel).ConfigureAwait(false);
            // The checks short-circuit in order, so a failure skips the later file reads; the
            // staged policy-root file must match the policy's expectation byte for byte, and a
            // null expectation fails.
            await Task.Run(() => { prepared = prepared && NativePackageCodec.ValidStagingRoot(job, jobId) && UpdateScratch.OpenedDirectory(job) && new UpdateDirectoryCustody(job, false).Equals(custody) && UpdateDirectoryCustody.PreservesExplicitDacl(job) && trust.PublisherNotaryPolicyRootExpectation is { } policyRoot && File.ReadAllBytes(Path.Combine(job, jobId, "stage", DownloadSink.Directory, NativePackageCodec.PolicyRootFile)).SequenceEqual(policyRoot) && NativePackageCodec.FlatSetDeclaredExactly(job, jobId, release, artifact.AllParts); }, cancel).ConfigureAwait(false);
            // On failure the job is stopped and forgotten; settled stays false, so finally
            // releases the held package.
            if (!prepared || !UpdateScratch.ProcessAlive(heldPackage.SafeFileHandle)) { engine.StopPrivateJob(jobId); job = jobId = null; return ReplyCode.Integrity; }
            // The install calls back to set retain; settled copies it, so the package stays held
            // only when retention was requested.
            await engine.InstallAsync(jobId, parts with { SubjectHandle = subjectHandle, ReleaseHandoff = release }, trust.AllowUnsigned, InstalledImage(), () => retain = true, requiredFree, cancel).ConfigureAwait(false);
            settled = retain;
            phase = 100; percentage = 100;
            return ReplyCode.Success;
        }
        catch (OperationCanceledException) { settled = true; throw; }
        catch (InvalidDataException ex) when (ex.Message == "Install selection requires Administrator approval") { settled = true; return ReplyCode.AdministratorRequired; }
        catch (UpdateHistoryException) { settled = retain; return ReplyCode.Activation; }
        catch (Exception) { settled = retain; throw; }
        finally { if (!settled) { heldPackage.Dispose(); heldPackage = null; } }
    }

    private byte Retain()
    {
        // The execution lock is taken before history; Retain needs the retain flag, a live job and
        // a committed engine retention, and the time-machine commit runs only after history
        // commits.
        lock (privateRoot.ExecutionLock) { lock (history) { if (!retain || job is null || jobId is null || engine is null || !engine.CommitRetention(jobId)) return ReplyCode.Unavailable; return (history.Commit(out _, out _, out _, out _) && UpdateTimeMachine.Commit()) ? ReplyCode.Success : ReplyCode.Activation; } }
    }

    public void Dispose()
    {
        heldPackage?.Dispose(); engine?.Dispose();
        // Scratch is deleted only for unretained jobs, and the private root is disposed even if
        // deletion throws.
        try { if (!retain && job is not null && Directory.Exists(job)) UpdateScratch.DeleteScratch(job); }
        finally { privateRoot.Dispose(); }
    }
    private (byte Result, byte Percent) CompletedWork()
    {
        string? staging = job is null || jobId is null ? null : Path.Combine(job, jobId, "stage"), expected;
        try
        {
            // A briefcase path is expected only while parts is unset, and it must be a direct
            // child of the job directory.
            expected = staging is not null && parts is null ? Path.Combine(staging, DownloadSink.Directory, DownloadSink.StagedBriefcase) : null;
            if (expected is not null) UpdateScratch.VerifyDirectChild(job!, expected, "staged update briefcase is not confined");
            SafeFileHandle? held = heldPackage?.SafeFileHandle;
            // Any exception from the confinement check or the transition is reported as Integrity
            // with 0 percent.
            return CustomerUpdateTransition.Completed(expected, staging is not null && Directory.Exists(staging), held is not null && UpdateScratch.ProcessAlive(held), phase);
        }
        catch (Exception) { return (ReplyCode.Integrity, 0); }
    }
    private void SetPhase(int value) => phase = (byte)value;
}
