/*
 * Keeps downloaded parts for a package or a model archive in a part-cache folder. The models flag
 * picks the ownership marker name and the header bytes.
 */
using System.Security.Cryptography;
using System.Text.Json;
namespace DorvoZa.Update;

internal sealed partial class PackagePartCache : IDisposable
{
    internal string DirectoryPath { get; }
    internal PackageParts Plan { get; }
    private const string Parent = "part-cache";
    /// <summary>
    /// Every artifact maps to the same folder; the artifact argument does not change the path.
    /// </summary>
    private static string Location(string root, PackageArtifact artifact) =>
        Path.Combine(root, Parent);
    private const string Transport = "transport";
    private const string Pending = "transport.pending";
    private readonly bool models;
    private readonly UpdateDirectoryCustody custody;

    private static string Marker(bool models) => models
        ? "owned-model-parts"
        : "owned-package-parts";
    private static ReadOnlySpan<byte> Magic(bool models) => models
        ? "BBTMODEL-PARTS1\n"u8
        : "BBTPACK-PARTS1\n"u8;

    /// <summary>
    /// Builds the model archive artifact from the index's model set and package signature, then
    /// defers to the artifact-based constructor.
    /// </summary>
    internal PackagePartCache(string root, ModelReleaseIndex index,
        PackageParts plan, UpdateTrust trust, CancellationToken cancel)
        : this(root, UpdatePolicyTypes.ModelArchive(index.Models,
              index.PackageSignature ), plan, trust, cancel)
    {
    }
}
