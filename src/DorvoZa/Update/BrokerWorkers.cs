using System.Security.Cryptography;

namespace DorvoZa.Update;

// What the broker child (DorvoZa.Identity.Program.Main) takes from the update side: the verified asset
// keyset and the workers' members it hands on to the host.

/// <summary>A verified asset keyset: its root, its version and its fingerprint.</summary>
internal sealed record SignedAssetKeyset(ReadOnlyMemory<byte> Root, string Version, string FingerprintHex);

internal static class AssetManifest
{
    /// <summary>
    /// Verifies the keyset the parent sends after the handshake and acknowledges it; every keyset is
    /// refused.
    /// </summary>
    internal static Task<SignedAssetKeyset> VerifyAndAcknowledge(ReadOnlyMemory<byte> keyset, DateTimeOffset now,
        Func<byte[], CancellationToken, Task> acknowledge, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        return Task.FromException<SignedAssetKeyset>(
            new NotSupportedException("The signed asset keyset format and its authority key are not part of this project."));
    }
}

/// <summary>Takes the catalog the host publishes; the update worker reads no catalog, so none is kept.</summary>
internal sealed class UpdateCatalog
{
    internal void Store(ReadOnlyMemory<byte> catalog) { }
}

internal sealed partial class UpdateWorker
{
    internal UpdateCatalog Catalog { get; } = new();

    /// <summary>The checked release's version, else this build's.</summary>
    internal string Current => release is { } checkedRelease ? UpdateVersion.Normalize(checkedRelease.Version) : UpdateVersion.Current;

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}

/// <summary>The model set shipped next to the program (models/models.json), as the host publishes it.</summary>
internal sealed class ModelPublication(byte[] value)
{
    private readonly byte[] value = value;

    public string Sha256AsHex => Convert.ToHexStringLower(SHA256.HashData(value));

    public static implicit operator ReadOnlyMemory<byte>(ModelPublication publication) => publication.value;
}

internal sealed partial class ModelWorker
{
    internal ModelPublication Model => new(File.Exists(Path.Combine(AppContext.BaseDirectory, "models", "models.json"))
        ? File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "models", "models.json")) : []);

    public ValueTask DisposeAsync()
    {
        Dispose();
        return ValueTask.CompletedTask;
    }
}
