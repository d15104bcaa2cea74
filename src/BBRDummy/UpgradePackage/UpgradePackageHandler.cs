using System.IO;
using System.Threading.Tasks;
using NetSparkleUpdater;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;
using NetSparkleUpdater.UpdateValidators;

namespace BBRDummy.UpgradePackage
{
    /// <summary>
    /// Default canonical implementation of the upgrade-package extraction chokepoint.
    /// This deliberately preserves the existing validator/batch flow. Later lineage work
    /// can swap the implementation without asking every caller file to change shape.
    /// </summary>
    public sealed class UpgradePackageHandler : IUpgradePackageHandler
    {
        /// <summary>
        /// Creates the update batch in exactly the same way the BBRDummy current entry
        /// point did. This is intentionally a one-step extraction so the reorganization
        /// stays diff-neutral and easy to match against NetSparkleUpdater 2.1.5 source.
        /// </summary>
        public Task<string?> CreateUpgradeBatchAsync(
            AppCastItem? latestVersion,
            SparkleUpdateInfo currentVersion,
            SparkleUpdateInfo? itemBeingUpdated,
            string? package,
            string?[] filesToCopy,
            SparkleConfiguration config,
            FileInfo? hashFile = null)
        {
            IUpdateValidator? extraValidator = null;
            if (hashFile != null)
            {
                // Trim drops surrounding whitespace and line breaks so only the key text reaches
                // the checker. A missing or unreadable file throws here, synchronously, before any
                // task exists.
                string? ed25519PublicKey = File.ReadAllText(hashFile.FullName).Trim();
                if (ed25519PublicKey != null)
                {
                    extraValidator = new Ed25519Checker(SecurityMode.Strict, ed25519PublicKey);
                }
            }

            // The method is not async, so this task is returned as is and a synchronous exception
            // from the batch call reaches the caller directly.
            return UpdateInstaller.CreateUpdateBatch(
                latestVersion,
                currentVersion,
                itemBeingUpdated,
                package,
                filesToCopy,
                config,
                extraValidator);
        }
    }
}
