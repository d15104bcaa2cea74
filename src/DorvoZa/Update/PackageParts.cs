using System.Net.Http.Headers;
using Microsoft.Win32.SafeHandles;

namespace DorvoZa.Update;

/// <summary>
/// One part of a package download: its key (the policy role), the file names it covers, its source
/// address, size and digest.
/// </summary>
internal sealed record PackagePart(string Key, IReadOnlyList<string> Parts, Uri Source, long Size, string Sha256)
{
    /// <summary>
    /// The byte range a request for this part may ask for; null asks for the whole part.
    /// </summary>
    internal RangeHeaderValue? AllowRange { get; init; }

    /// <summary>
    /// A declared length must be the part's size: the Content-Range total for a ranged reply, else the
    /// Content-Length.
    /// </summary>
    internal bool VerifyHeaders(HttpContentHeaders headers) =>
        headers.ContentRange is { } range ? range.Length is null || range.Length == Size : headers.ContentLength is null || headers.ContentLength == Size;
}

/// <summary>
/// The planned parts of one release with the component digests they must add up to; the handle and
/// release are handed on to the install.
/// </summary>
internal sealed record PackageParts(string? NodeDigest, string? AppDigest, string? DkmsDigest, PackagePart[] Parts)
{
    internal SafeFileHandle? SubjectHandle { get; init; }
    internal UpdateRelease? ReleaseHandoff { get; init; }
}

internal static class OptionalPackageParts
{
    internal static readonly string[] Manifest = ["manifest.json"];
    internal static readonly string[] Signature = ["manifest.json.sig"];
    internal static readonly string[] Models = ["models.zip"];
    /// <summary>
    /// The parts every package holds, in the order the route policy lists its artifacts.
    /// </summary>
    internal static readonly IReadOnlyList<(string Key, string Part)> Required = [("node", "node.zip"), ("app", "app.zip"), ("dkms", "dkms.zip")];
}

/// <summary>
/// What a part cache holds parts of: a package (or model archive) by name, its files and signature.
/// </summary>
internal sealed record PackageArtifact(string Name, IReadOnlyList<string> AllParts, string Signature, bool Models);

internal static class UpdatePolicyTypes
{
    internal static PackageArtifact ModelArchive(ModelSet models, string signature) =>
        new(models.Id, [models.Notice.Name, .. models.Files.Select(file => file.Name)], signature, true);
}

internal sealed partial class PackagePartCache
{
    /// <summary>
    /// Opens (or makes) the cache directory under root. A directory holding another kind's files is
    /// refused, and a transport left pending by an interrupted run is dropped.
    /// </summary>
    internal PackagePartCache(string root, PackageArtifact artifact, PackageParts plan, UpdateTrust trust, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        models = artifact.Models;
        Plan = plan;
        DirectoryPath = Location(root, artifact);
        custody = new UpdateDirectoryCustody(DirectoryPath, true);
        string marker = Path.Combine(DirectoryPath, Marker(models));
        if (File.Exists(marker))
        {
            if (!File.ReadAllBytes(marker).AsSpan().SequenceEqual(Magic(models)))
                throw new InvalidDataException("Part cache header does not match");
        }
        else if (Directory.EnumerateFileSystemEntries(DirectoryPath).Any())
            throw new InvalidDataException("Part cache belongs to another kind");
        else
            File.WriteAllBytes(marker, Magic(models).ToArray());
        DropPending();
    }

    private void DropPending()
    {
        string pending = Path.Combine(DirectoryPath, Pending);
        if (File.Exists(pending))
            UpdateFileCustody.DropPartial(pending);
    }

    public void Dispose() => DropPending();
}
