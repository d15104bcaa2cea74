namespace DorvoZa.Identity.Services;

/// <summary>Keeps users' private keys in the key vault.</summary>
public interface IKeyVaultService
{
    Task StorePrivateKeyAsync(string userId, byte[] privateKey, CancellationToken cancellationToken = default);

    Task<byte[]> FetchPrivateKeyAsync(string userId, CancellationToken cancellationToken = default);
}
