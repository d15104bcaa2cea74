/*
 * Subclasses SparkleUpdater so that feeds arrive only through an UpdateMetadata downloader and the
 * VerifiedAppCast parser, signatures are checked against the policy's SPKI, and updates download
 * without installing, relaunching or killing the parent. The feed accessors prefer the immutable
 * snapshot fields and otherwise fall back to the live metadata and parser. Exit is cancelled until
 * a handoff delegate is set, and disposing the engine disposes its metadata.
 */
using NetSparkleUpdater;
using NetSparkleUpdater.AssemblyAccessors;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;
using System.Runtime.InteropServices;

namespace DorvoZa.Update;

internal sealed partial class UpdateEngine : SparkleUpdater
{
    private readonly UpdateMetadata metadata;
    private readonly VerifiedAppCast verified;
    private readonly UpdateTrust trust;
    private readonly Func<uint> windowsBuild;
    private Func<string, Task>? handoff;
    private VerifiedUpdateFeed? immutableFeed;
    private byte[]? immutableBytes;
    private string? immutableSignature;
    internal VerifiedUpdateFeed? Verified => immutableFeed ?? verified.Feed;
    internal byte[]? FeedBytes => immutableBytes ?? metadata.FeedBytes;
    internal string? FeedSignature => immutableSignature ?? metadata.Signature;
    /// <summary>
    /// Unlike Verified, this has no fallback to the live parser, so it stays empty until
    /// immutableFeed is set.
    /// </summary>
    internal IReadOnlyList<ReleaseChanges> NewerChanges => immutableFeed?.NewerChanges(UpdateTrust.Version(Configuration.InstalledVersion)) ?? Array.Empty<ReleaseChanges>();

    internal UpdateEngine(string installedImage, UpdateTrust policy, Func<uint> getWindowsBuild, UpdateMetadata? transport = null)
        : base(UpdateTrust.Entry.AbsoluteUri, new UpdateSignature(policy.Spki), installedImage)
    {
        trust = policy;
        windowsBuild = getWindowsBuild;
        Configuration = new ClientUpdateConfiguration(new AssemblyDiagnosticsAccessor(installedImage));
        // The result is discarded; the call only makes any parse failure of the installed version
        // surface from the constructor.
        UpdateTrust.Version(Configuration.InstalledVersion ?? "");
        // The metadata is disposed with the engine even when the caller supplied it.
        metadata = transport ?? new UpdateMetadata(null);
        // The parser captures this metadata instance, so both must be created in this order.
        verified = new VerifiedAppCast(metadata, trust, windowsBuild);
        AppCastDataDownloader = metadata;
        AppCastGenerator = verified;
        UserInteractionMode = UserInteractionMode.DownloadNoInstall;
        ShouldKillParentProcessWhenStartingInstaller = false;
        RelaunchAfterUpdate = false;
        CheckServerFileName = false;
        LogWriter = null;
        PreparingToExit += (_, args) => args.Cancel = handoff is null;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
            metadata.Dispose();
        base.Dispose(disposing);
    }
}
