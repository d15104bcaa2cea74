using System.IO;
using System.Threading.Tasks;
using NetSparkleUpdater;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Interfaces;

namespace BBRDummy.UpgradePackage
{
    /// <summary>
    /// Canonical location for user/setup upgrade package extraction calls.
    ///
    /// Any file may still call the native handler for now. This interface is the
    /// source-of-truth seam for the BBRDummy lineage, and future merged-host callers
    /// can be migrated here deliberately instead of growing direct calls in random
    /// files. Keeping it identical to NetSparkle callers means no behavior changes
    /// while the identity/runtime layer is reorganized.
    ///
    /// Merged-host contract:
    ///   - Preserve this chokepoint when moving setup, ASP, or ForSetup update handling
    ///     into a host assembly.
    ///   - Upgrade recreates BBRDummy runtime/config folders; do not depend on update
    ///     ZIPs remembering marker files or copied config overlays from the prior install.
    ///   - Environment-owned config must be preserved/reapplied by names and config
    ///     shape, never by hardcoded deployment paths or unknown ZIP-only `Tools/...`
    ///     folders.
    /// </summary>
    public interface IUpgradePackageHandler
    {
        /// <summary>
        /// Callers must handle a null result. Every argument except hashFile is required
        /// positionally, so adding a parameter changes every caller; hashFile is optional, and in
        /// the default implementation its text is read as an Ed25519 public key that adds a strict
        /// signature check.
        /// </summary>
        Task<string?> CreateUpgradeBatchAsync(
            AppCastItem? latestVersion,
            SparkleUpdateInfo currentVersion,
            SparkleUpdateInfo? itemBeingUpdated,
            string? package,
            string?[] filesToCopy,
            SparkleConfiguration config,
            FileInfo? hashFile = null);
    }
}
