/*
 * Holds the trust, seed model set, folder roots and delivery state used to serve model update
 * commands, and recognises which command codes belong to it.
 */
using DorvoZa.Engine;
using DorvoZa.Identity;
namespace DorvoZa.Update;

internal sealed partial class ModelWorker(
    UpdateTrust trust,
    ReleaseIdentity releaseIdentity,
    ModelSet seed,
    string preparedRoot,
    string installedRoot,
    string clientVersion,
    bool gitHubReleases) : IDisposable
{
    /// <summary>
    /// IsCommand accepts exactly these five codes, 30 through 34.
    /// </summary>
    internal const ushort CheckCommand = 30;
    internal const ushort DownloadCommand = 31;
    internal const ushort DiscoverCommand = 32;
    internal const ushort LocalInstallCommand = 33;
    internal const ushort PublishCommand = 34;

    ModelDelivery? delivery;
    readonly UpdateTrust trust = trust;
    readonly ModelSet seed = seed;
    readonly string preparedRoot = preparedRoot;
    readonly string installedRoot = installedRoot;
    readonly string clientVersion = clientVersion;
    /// <summary>
    /// Volatile, so a value written on one thread is seen by reads on another without a lock.
    /// </summary>
    volatile byte publicationPercentage;
    readonly bool gitHubReleases = gitHubReleases;

    internal static bool IsCommand(ushort command) =>
        command is CheckCommand or DownloadCommand or DiscoverCommand
            or LocalInstallCommand or PublishCommand;
}
