/*
 * Combines ASP.NET Core Identity's user and role tables, keyed by string, with IdentityServer's
 * grant and configuration sets in one EF Core context. Grants are stored directly as the
 * IdentityServer PersistedGrant model rather than as a separate entity class. Both store option
 * objects are injected through the constructor and kept for the life of the context.
 */
using Duende.IdentityServer.EntityFramework.Extensions;
using Duende.IdentityServer.EntityFramework.Options;
using Duende.IdentityServer.EntityFramework.Entities;
using IdentityServer.Models;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.Options;
using Duende.IdentityServer.EntityFramework.Configuration;

namespace DorvoZa.Identity.Storage.SQLite
{
    /// <summary>
    /// DbContext for the IdentityServer operational data.
    /// </summary>
    /// <seealso cref="Microsoft.EntityFrameworkCore.DbContext" />
    public class AppDbContext : IdentityDbContext<AspNetIdentityUser, AspNetIdentityRole, string>, IPersistedGrantDbContext, IConfigurationDbContext

    {
        private readonly IOptions<OperationalStoreOptions> _operationalStoreOptions;
        private readonly IOptions<ConfigurationStoreOptions> _storeOptions;

        /// <summary>
        /// The PersistedGrants DbSet.
        /// </summary>
        public DbSet<Duende.IdentityServer.Models.PersistedGrant> PersistedGrants { get; set; }
        public AppDbContext(DbContextOptions<AppDbContext> options, IOptions<OperationalStoreOptions> operationalStoreOptions, IOptions<ConfigurationStoreOptions> storeOptions) : base(options)
        {
            _operationalStoreOptions = operationalStoreOptions;
            _storeOptions = storeOptions;
        }

        /// <summary>
        /// Explicit implementation of the grant interface's token-free save; it forwards to the
        /// base save with no cancellation, so callers using that interface cannot cancel.
        /// </summary>
        Task<int> IPersistedGrantDbContext.SaveChangesAsync() => base.SaveChangesAsync();
        public DbSet<Duende.IdentityServer.EntityFramework.Entities.Client> Clients { get; set; }
        public DbSet<ApiResource> ApiResources { get; set; }
        public DbSet<ApiScope> ApiScopes { get; set; }
        public DbSet<IdentityResource> IdentityResources { get; set; }

        public Task<int> SaveChangesAsync(CancellationToken cancellationToken = default)
            => base.SaveChangesAsync(cancellationToken);

        /// <summary>
        /// The grant store keeps the grant model itself as the row, keyed by its grant key.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder builder)
        {
            // The base call must come first so the Identity user, role and claim mappings are
            // built before the grant key is added.
            base.OnModelCreating(builder);
            // The key is declared explicitly because EF Core's conventions only pick a property
            // named Id or PersistedGrantId as the key.
            builder.Entity<Duende.IdentityServer.Models.PersistedGrant>().HasKey(x => x.Key);
        }
    }
}
