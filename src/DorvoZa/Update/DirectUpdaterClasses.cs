/*
 * Holds the updater's types for choosing a download route, fetching and checking model packages,
 * extracting archives and copying a verified model store into place. Each type keeps only a little
 * state in its own fields and properties. Most members pack their arguments into an object array
 * and pass it with an integer constant to a method on a new F29A8F0A instance, then cast the
 * returned object to the declared type. For instance members, `this` is always the first element
 * of that array. The DownloadRouteSession constructor and ModelDelivery's computed properties are
 * the parts that run entirely in the code shown.
 */
using System.IO.Compression;

namespace DorvoZa.Update;

sealed class DownloadRouteSession
{
    readonly DownloadRouteState state;
    readonly DownloadRoutePolicy policy;
    readonly string key;
    readonly long epoch;
    /// <summary>
    /// Uses an ordinal comparer, so strings that differ only in letter case are kept as separate
    /// entries.
    /// </summary>
    readonly HashSet<string> failed = new(StringComparer.Ordinal);

    internal IReadOnlyList<DownloadRoute> Routes { get; }

    /// <summary>
    /// Stores each argument as given, with no null checks, and keeps the caller's routes list by
    /// reference.
    /// </summary>
    internal DownloadRouteSession(DownloadRouteState state, DownloadRoutePolicy policy, string key, long epoch, IReadOnlyList<DownloadRoute> routes)
    {
        this.state = state;
        this.policy = policy;
        this.key = key;
        this.epoch = epoch;
        Routes = routes;
    }

    /// <summary>
    /// Unboxes the result to bool, so a null result throws a NullReferenceException.
    /// </summary>
    internal bool Available(string id) => (bool)new F29A8F0A().HBAA703E([this, id], 84048);

    internal void Failed(DownloadRoute route) => new F29A8F0A().H7061185([this, route], 66700846);

    internal Uri FirstParty(UpdateRelease release, PackageParts plan, PackagePart part) =>
        (Uri)new F29A8F0A().A000CF37([this, release, plan, part], 148968);

    internal bool Admitted(DownloadRoute route, UpdateRelease release, PackageParts plan, PackagePart part) =>
        (bool)new F29A8F0A().G4811DBB([this, route, release, plan, part], 149514);
}
static class DownloadRouteSelector
{
    /// <summary>
    /// Created once by the static initializer, with null and true as its arguments.
    /// </summary>
    static readonly DownloadRouteState Shared = new(null, true);
    /// <summary>
    /// The selection budget is 8 seconds and the request budget is 2 seconds.
    /// </summary>
    static readonly TimeSpan SelectionBudget = TimeSpan.FromSeconds(8), RequestBudget = TimeSpan.FromSeconds(2);

    /// <summary>
    /// When the caller gives no state, null is passed through in the last slot of the array.
    /// </summary>
    internal static Task<DownloadRouteSession> Select(UpdateRelease release, PackageParts plan, PackagePart part, HttpClient http, CancellationToken cancel, DownloadRouteState supplied = null) =>
        (Task<DownloadRouteSession>)new F29A8F0A().A000CF37([release, plan, part, http, cancel, supplied], 88240);

    static IReadOnlyList<RouteObservation> Rank(IEnumerable<RouteObservation> observations) =>
        (IReadOnlyList<RouteObservation>)new F29A8F0A().I0B3948D([observations], 66861643);
}
static class InstalledModelStore
{
    internal const string Marker = "owned-model-store-v1";
    /// <summary>
    /// The u8 literal is a 16-byte span over static data, ending in a newline, and accessing it
    /// allocates nothing.
    /// </summary>
    internal static ReadOnlySpan<byte> MarkerBytes => "BBTMODEL-STORE1\n"u8;

    internal static bool Verified(string root, ModelSet models, CancellationToken cancel) =>
        (bool)new F29A8F0A().G4811DBB([root, models, cancel], 66857883);

    /// <summary>
    /// The progress callback and the three source values are optional and default to null or zero.
    /// </summary>
    internal static Task PublishCopy(string preparedRoot, string installedRoot, UpdateTrust trust, ModelSet seed, CancellationToken cancel, Action<byte> progress = null, uint sourceProcess = 0, ulong sourceCreated = 0, string sourcePipe = null) =>
        (Task)new F29A8F0A().A984421C([preparedRoot, installedRoot, trust, seed, cancel, progress, sourceProcess, sourceCreated, sourcePipe], 131064);
}
sealed class LocalModelPackage : IDisposable
{
    readonly FileStream file;
    readonly ZipArchive archive;
    readonly ZipArchiveEntry payload;
    internal ModelReleaseIndex Index { get; }

    /// <summary>
    /// Passes the instance under construction along with the path and trust.
    /// </summary>
    internal LocalModelPackage(string path, UpdateTrust trust) => new F29A8F0A().A000CF37([this, path, trust], 66803899);

    internal Task CopyArchive(string destination, CancellationToken cancel) =>
        (Task)new F29A8F0A().I0B3948D([this, destination, cancel], 76555);

    public void Dispose() => new F29A8F0A().G8A4B880([this], 36613);
}

sealed class ModelDelivery : IDisposable
{
    readonly UpdateTrust trust;
    ModelSet models;
    ModelReleaseIndex selectedIndex;
    UpdateHistory history;
    PackageParts? parts;
    readonly string root, cache, clientVersion, installedRoot;
    readonly PrivateDownloadRoot owner;
    readonly Func<UpdateMetadata> metadataFactory;
    readonly Func<UpdateRelease, CancellationToken, NetSparkleUpdater.Downloaders.WebFileDownloader> downloadFactory;
    UpdateDirectoryCustody? jobCustody;
    string? job, jobId;
    bool checkedSet;
    int attempts;
    long verifiedPartBytes;
    /// <summary>
    /// Volatile, so another thread reading Progress sees recent writes without a lock. The two
    /// fields are still read one at a time, not as a single atomic pair.
    /// </summary>
    volatile byte phase, percentage;

    /// <summary>
    /// Uses the client version until a release index has been selected.
    /// </summary>
    internal string SelectedVersion => selectedIndex?.Version.ToString() ?? clientVersion;
    /// <summary>
    /// Counts the archive once, or twice when parts is set, then adds the expanded size and 256 MiB
    /// and subtracts the part bytes already verified. For example, with a 1 GiB archive, 3 GiB
    /// expanded, parts set and 512 MiB verified, this gives 2 + 3 GiB + 256 MiB − 512 MiB = 4.75
    /// GiB. The checked context throws OverflowException if the sum overflows a long.
    /// </summary>
    internal long RequiredFree => checked((parts is null ? 1L : 2L) * models.ArchiveBytes + models.ExpandedBytes + (256L<<20) - verifiedPartBytes);
    internal long ArchiveBytes => models.ArchiveBytes;
    /// <summary>
    /// Returns the literal "none" while no job id has been set.
    /// </summary>
    internal string JobId => jobId ?? "none";
    internal (byte Phase, byte Percentage) Progress => (phase, percentage);

    /// <summary>
    /// The two factories and the installed root are optional and default to null.
    /// </summary>
    internal ModelDelivery(UpdateTrust trust, ModelSet models, string root, string clientVersion, Func<UpdateMetadata>? metadataFactory = null, Func<UpdateRelease, CancellationToken, NetSparkleUpdater.Downloaders.WebFileDownloader>? downloadFactory = null, string? installedRoot = null) =>
        new F29A8F0A().G8A4B880([this, trust, models, root, clientVersion, metadataFactory, downloadFactory, installedRoot], 361102);
    bool Existing(CancellationToken cancel) => (bool)new F29A8F0A().A984421C([this, cancel], 66875340);

    bool Installed(CancellationToken cancel) => (bool)new F29A8F0A().K8A8CC85([this, cancel], 36931);

    ModelReleaseIndex? CurrentRelease() => (ModelReleaseIndex)new F29A8F0A().HBAA703E([this], 148535);

    internal byte Check(CancellationToken cancel) => (byte)new F29A8F0A().K8A8CC85([this, cancel], 50944);
    internal Task<byte> CheckLatest(bool firstUse, Func<byte[], bool, byte[]> protect, CancellationToken cancel) =>
        (Task<byte>)new F29A8F0A().I0B3948D([this, firstUse, protect, cancel], 99283);
    void Admit(ModelReleaseIndex selected, Func<byte[], bool, byte[]> protect) => new F29A8F0A().A000CF37([this, selected, protect], 85344);

    internal Task<byte> InstallLocal(string path, Func<byte[], bool, byte[]> protect, CancellationToken cancel) =>
        (Task<byte>)new F29A8F0A().C0835816([this, path, protect, cancel], 113139);

    internal Task<byte> Download(CancellationToken cancel) => (Task<byte>)new F29A8F0A().A984421C([this, cancel], 44512);

    Task<byte> Publish(string package, string signature, CancellationToken cancel) =>
        (Task<byte>)new F29A8F0A().G4811DBB([this, package, signature, cancel], 175170);

    public void Dispose() => new F29A8F0A().G4811DBB([this], 35842);
    void ReportPhase(int value) => new F29A8F0A().K8A8CC85([this, value], 29046);
    void ReportPercentage(int value) => new F29A8F0A().HBAA703E([this, value], 190216);
    /// <summary>
    /// Matches the NetSparkle download-progress event signature and passes the sender and event
    /// arguments on.
    /// </summary>
    void OnDownloadProgress(object sender, NetSparkleUpdater.Events.ItemDownloadProgressEventArgs progress) => new F29A8F0A().G4811DBB([this, sender, progress], 192966);
}
static class ModelArchive
{
    /// <summary>
    /// Receives the custody object from the caller; it does not create one.
    /// </summary>
    internal static Task Extract(System.IO.Stream input, string destination, ModelSet models, UpdateDirectoryCustody custody, CancellationToken cancel) =>
        (Task)new F29A8F0A().C0835816([input, destination, models, custody, cancel], 70056);
    internal static bool VerifyDirectory(string directory, ModelSet models, UpdateDirectoryCustody custody, CancellationToken cancel) => (bool)new F29A8F0A().A000CF37([directory, models, custody, cancel], 66713899);
}
