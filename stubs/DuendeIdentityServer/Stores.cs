// Stands in for Duende.IdentityServer (paid licence, not used): the persisted grant store contract and its filter.
using Duende.IdentityServer.Models;

namespace Duende.IdentityServer.Stores;

public interface IPersistedGrantStore
{
    Task StoreAsync(PersistedGrant grant);
    Task<PersistedGrant> GetAsync(string key);
    Task<IEnumerable<PersistedGrant>> GetAllAsync(PersistedGrantFilter filter);
    Task RemoveAsync(string key);
    Task RemoveAllAsync(PersistedGrantFilter filter);
}

public class PersistedGrantFilter
{
    public string? SubjectId { get; set; }
    public string? SessionId { get; set; }
    public string? ClientId { get; set; }
    public string? Type { get; set; }
}
