using NetSparkleUpdater.Enums;

namespace DorvoZa.Update;

internal sealed partial class UpdateWorker
{
    private readonly ReadOnlyMemory<byte> recordedUpdate, assetRoot;
    private readonly Func<UpdateRelease, Task<bool>>? prepareManifest;
    private readonly Func<CancellationToken, Task<bool>>? checkTransport;
    private readonly Action<ReadOnlyMemory<byte>>? rootPublication, transactionPublication;
    private readonly Func<ReadOnlyMemory<byte>, Task<bool>>? chooseAuthority;
    private readonly bool ownerMatches;
    private readonly CancellationToken lifetime;

    /// <summary>
    /// The broker's form: the worker above plus what the session hands on (its recorded update, the
    /// asset root, the manifest, transport, authority and publication callbacks, whether the logged-on
    /// owner matches) and the process lifetime.
    /// </summary>
    internal UpdateWorker(ReadOnlyMemory<byte> recordedUpdate, ReadOnlyMemory<byte> assetRoot, Func<UpdateRelease, Task<bool>> prepareManifest,
        Func<CancellationToken, Task<bool>> checkTransport, Action<ReadOnlyMemory<byte>> rootPublication, Func<ReadOnlyMemory<byte>, Task<bool>> chooseAuthority,
        Action<ReadOnlyMemory<byte>> transactionPublication, bool ownerMatches, CancellationToken lifetime) : this()
    {
        this.recordedUpdate = recordedUpdate;
        this.assetRoot = assetRoot;
        this.prepareManifest = prepareManifest;
        this.checkTransport = checkTransport;
        this.rootPublication = rootPublication;
        this.chooseAuthority = chooseAuthority;
        this.transactionPublication = transactionPublication;
        this.ownerMatches = ownerMatches;
        this.lifetime = lifetime;
    }

    private static Task TaskDelay(int milliseconds, CancellationToken cancel) => Task.Delay(milliseconds, cancel);

    /// <summary>
    /// Fetches the checked release's package through the route the selector admits into a new scratch
    /// job, and holds it open once its signature verifies.
    /// </summary>
    private async Task<byte> Download(CancellationToken cancel)
    {
        if (release is null) throw new InvalidDataException("No signed release is available");
        engine ??= new UpdateEngine(InstalledImage(), trust, WindowsBuild);
        PackageParts plan = new(release.NodeSha256, release.AppSha256, release.DkmsSha256, []);
        PackagePart package = new("package", [DownloadSink.StagedBriefcase], new Uri(release.Native.DownloadLink), release.Native.UpdateSize, release.Sha256);
        using HttpClient http = new();
        DownloadRouteSession session = await DownloadRouteSelector.Select(release, plan, package, http, cancel).ConfigureAwait(false);
        Uri source = session.FirstParty(release, plan, package);
        job = Path.Combine(root, UpdateScratch.Prefix + Guid.NewGuid().ToString("N"));
        jobId = Guid.NewGuid().ToString("N");
        string staging = Path.Combine(job, jobId, "stage", DownloadSink.Directory), path = Path.Combine(staging, DownloadSink.StagedBriefcase);
        Directory.CreateDirectory(staging);
        using (HttpResponseMessage response = await http.GetAsync(source, HttpCompletionOption.ResponseHeadersRead, cancel).ConfigureAwait(false))
        {
            response.EnsureSuccessStatusCode();
            await using FileStream output = new(path, FileMode.CreateNew, FileAccess.Write, FileShare.None);
            await response.Content.CopyToAsync(output, cancel).ConfigureAwait(false);
        }
        FileStream held = new(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        if (new UpdateSignature(trust.Spki).Verify(release.Native.DownloadSignature, held) != ValidationResult.Valid)
        {
            held.Dispose();
            throw new InvalidDataException("Update package signature is invalid");
        }
        held.Position = 0;
        heldPackage = held;
        parts = plan;
        artifact = new PackageArtifact(release.ReleaseId, [DownloadSink.StagedBriefcase], release.Native.DownloadSignature!, false);
        requiredFree = release.ExpandedBytes;
        downloads++;
        phase = 100; percentage = 100;
        return ReplyCode.Success;
    }
}
