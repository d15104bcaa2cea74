/*
 * Plugs into NetSparkle as a read-only feed parser: asynchronous deserialization wraps the
 * synchronous DeserializeAppCast, while every file-based read and every serialization call throws
 * NotSupportedException. ClientUpdateConfiguration reports the installed version after passing it
 * through UpdateTrust.Version, so it matches the form used when comparing versions.
 * VerifiedUpdateFeed carries a parsed feed's sequence, validity window, digest, native AppCast and
 * releases, and can be checked again later against the clock and the running Windows build.
 * UpdateRelease pairs each native item with its hashes, expanded size, minimum build and optional
 * mirror.
 */
using NetSparkleUpdater;
using NetSparkleUpdater.AssemblyAccessors;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Events;
using NetSparkleUpdater.Interfaces;
using System.Diagnostics;
using System.Text.Json;

namespace DorvoZa.Update;

internal sealed partial class VerifiedAppCast : IAppCastGenerator
{
    private UpdateMetadata metadata;
    private UpdateTrust trust;
    private Func<uint> windowsBuild;

    public VerifiedAppCast(UpdateMetadata transport, UpdateTrust trust, Func<uint> windowsBuild)
    {
        metadata = transport;
        this.trust = trust;
        this.windowsBuild = windowsBuild;
    }

    internal VerifiedUpdateFeed? Feed { get; private set; }

    /// <summary>
    /// The returned task is already completed; parsing runs synchronously on the caller's thread.
    /// </summary>
    public Task<AppCast> DeserializeAppCastAsync(string text) =>
        Task.FromResult(DeserializeAppCast(text));

    public AppCast DeserializeAppCastFromFile(string path) =>
        throw new NotSupportedException("Only verified captured metadata is accepted");

    public Task<AppCast> DeserializeAppCastFromFileAsync(string path) =>
        throw new NotSupportedException("Only verified captured metadata is accepted");

    public string SerializeAppCast(AppCast appCast) =>
        throw new NotSupportedException("Release generation is not a client operation");

    public Task<string> SerializeAppCastAsync(AppCast appCast) => throw new NotSupportedException();

    public void SerializeAppCastToFile(AppCast appCast, string path) => throw new NotSupportedException();

    public Task SerializeAppCastToFileAsync(AppCast appCast, string path) => throw new NotSupportedException();
}

internal sealed class ClientUpdateConfiguration : DefaultConfiguration
{
    internal ClientUpdateConfiguration(AssemblyDiagnosticsAccessor accessor) : base(accessor)
    {
        // A missing FileVersion becomes an empty string before reaching UpdateTrust.Version, and
        // the result is turned back into text so InstalledVersion holds that normalized form.
        InstalledVersion = UpdateTrust.Version(accessor.FileVersionInfo.FileVersion ?? "").ToString();
    }
}

internal sealed record VerifiedUpdateFeed(
    ulong Sequence, long IssuedAt, long ExpiresAt, string Digest,
    AppCast Native, IReadOnlyList<UpdateRelease> Releases,
    IReadOnlyList<ReleaseChanges>? Changes = null, SetupIdentity? Setup = null)
{
    /// <summary>
    /// The comparison is strict, so installed 1.2.0 with changes for 1.2.0 and 1.3.0 yields only
    /// 1.3.0; a null Changes list gives an empty array.
    /// </summary>
    internal IReadOnlyList<ReleaseChanges> NewerChanges(Version installed) =>
        Changes?.Where(change => change.Version > installed).ToArray() ?? Array.Empty<ReleaseChanges>();

    internal void RevalidateFreshness(DateTimeOffset now)
    {
        // The feed must hold now in its IssuedAt/ExpiresAt window.
        UpdateTrust.Fresh(IssuedAt, ExpiresAt, now);
    }

    /// <summary>
    /// Freshness is checked first, so an expired feed throws before builds are compared; a feed
    /// with no releases passes the build check.
    /// </summary>
    internal void Revalidate(DateTimeOffset now, uint windowsBuild)
    {
        RevalidateFreshness(now);
        // A release needing a higher build is not offered; only a feed whose every release needs
        // one is rejected, e.g. a lone release requiring 22631 on build 22621 throws.
        if (Releases.Count > 0 && Releases.All(r => r.MinimumWindowsBuild > windowsBuild))
            throw new InvalidDataException("Update requires a newer Windows build");
    }
}

internal sealed partial record UpdateRelease(
    AppCastItem Native, string ReleaseId, string Sha256, string NativeEnvelopeSha256,
    string CompatibilityId, long ExpandedBytes, uint MinimumWindowsBuild,
    ReleaseOrigin? MirrorOrigin = null, Uri? Mirror = null);
