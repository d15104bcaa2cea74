// Stands in for Duende.IdentityServer.EntityFramework (paid licence, not used): the store options, the EF entities
// and the two DbContext contracts that the SQLite context declares.
using Microsoft.EntityFrameworkCore;

namespace Duende.IdentityServer.EntityFramework.Options
{
    public class OperationalStoreOptions { }

    public class ConfigurationStoreOptions { }
}

namespace Duende.IdentityServer.EntityFramework.Entities
{
    public class Client { public int Id { get; set; } }

    public class ApiResource { public int Id { get; set; } }

    public class ApiScope { public int Id { get; set; } }

    public class IdentityResource { public int Id { get; set; } }
}

namespace Duende.IdentityServer.EntityFramework.Extensions
{
    /// <summary>A context that holds the operational (grant) data.</summary>
    public interface IPersistedGrantDbContext
    {
        DbSet<Duende.IdentityServer.Models.PersistedGrant> PersistedGrants { get; set; }
        Task<int> SaveChangesAsync();
    }
}

namespace Duende.IdentityServer.EntityFramework.Configuration
{
    using Duende.IdentityServer.EntityFramework.Entities;

    /// <summary>A context that holds the client and resource configuration.</summary>
    public interface IConfigurationDbContext
    {
        DbSet<Client> Clients { get; set; }
        DbSet<ApiResource> ApiResources { get; set; }
        DbSet<ApiScope> ApiScopes { get; set; }
        DbSet<IdentityResource> IdentityResources { get; set; }
        Task<int> SaveChangesAsync(CancellationToken cancellationToken = default);
    }
}
