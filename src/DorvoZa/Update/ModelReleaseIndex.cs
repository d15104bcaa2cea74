/*
 * Turns a signed model release index into a checked record and then into a download description.
 * Verify authenticates the raw bytes, limits the root to a fixed field list, checks identity
 * against the trust settings, parses the embedded model set and verifies the package signature
 * against the set's archive digest. The record keeps the original bytes and signature so the
 * receipt can store them again.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text.Json;
namespace DorvoZa.Update
{
    internal sealed record ModelReleaseIndex(System.Version Version,
        ModelSet Models, string PackageSignature, string Digest, byte[] Bytes, string Signature)
    {
        internal static ModelReleaseIndex Verify(byte[] bytes,
            string signature, UpdateTrust trust, System.Version selected)
        {
            using JsonDocument document = SignedReleaseIndex.Verify(
                bytes, signature, trust);
            JsonElement root = document.RootElement;
            SignedReleaseIndex.Closed(root, "schema", "purpose", "platform",
                "channel", "keyId", "version", "packageSignature", "models");
            System.Version version = SignedReleaseIndex.RequireIdentity(root,
                "dorvoza-model-release", trust, selected);
            // The models object is taken from its raw JSON text and parsed again as a stream, so
            // ModelSet.Load applies its own checks and size cap to it.
            MemoryStream input = new(UpdateTrust.Utf8.GetBytes(root
                .GetProperty("models").GetRawText()));
            using (input)
            {
                ModelSet model = ModelSet.Load(input);
                if (model.ArchiveBytes >= 2000000000L)
                {
                    throw new InvalidDataException(
                        "Model package exceeds the shared delivery limit");
                }
                string package = SignedReleaseIndex.Read(root, "packageSignature");
                SignedReleaseIndex.VerifyArchiveSignature(trust,
                    model.ArchiveSha256, package);
                // Digest is the lowercase hex SHA-256 of the exact signed bytes, not of the parsed
                // content.
                return new(version, model, package, Convert.ToHexStringLower(
                    SHA256.HashData(bytes)), bytes, signature);
            }
        }

        /// <summary>
        /// Notice is a ModelFile record, so it matches only when its name, size and digest are all
        /// equal.
        /// </summary>
        internal bool MatchesInstalledEngine(ModelSet seed) =>
            Models.Id == seed.Id
            && Models.CompatibilityId == seed.CompatibilityId
            && Models.Notice == seed.Notice;

        internal UpdateRelease Archive()
        {
            ReleaseOrigin origin = ReleaseOrigin.Models;
            return new(new NetSparkleUpdater.AppCastItem
            {
                Version = Version.ToString(),
                DownloadLink = origin.Archive(Version).AbsoluteUri,
                UpdateSize = Models.ArchiveBytes,
                DownloadSignature = PackageSignature
            }, Models.Id, Models.ArchiveSha256, "", Models.CompatibilityId,
                Models.ExpandedBytes, 1, origin, origin.Archive(Version));
        }
    }
}
