using Duende.IdentityServer.Models;
using Duende.IdentityServer.Stores;
using Microsoft.EntityFrameworkCore;
using IdentityServer.Models;

namespace DorvoZa.Identity.Storage.SQLite
{
    /// <summary>
    /// Implementation of IPersistedGrantStore thats uses SQLite.
    /// </summary>
    /// <seealso cref="Duende.IdentityServer.Stores.IPersistedGrantStore" />
    public class PersistedGrantStore : IPersistedGrantStore
    {
        /// <summary>
        /// The DbContext.
        /// </summary>
        protected readonly AppDbContext Context;

        /// <summary>
        /// Initializes a new instance of the <see cref="PersistedGrantStore"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public PersistedGrantStore(AppDbContext context)
        {
            Context = context;
        }

        /// <summary>
        /// Stores the asynchronous.
        /// </summary>
        /// <param name="grant">The grant.</param>
        /// <returns></returns>
        public virtual async Task StoreAsync(PersistedGrant grant)
        {
            // SingleOrDefault runs synchronously and throws if more than one stored grant shares
            // the key, so keys must stay unique in the table.
            var existing = Context.Set<PersistedGrant>().SingleOrDefault(x => x.Key == grant.Key);
            if (existing == null)
            {
                await Context.Set<PersistedGrant>().AddAsync(grant);
            }
            else
            {
                // All fields of the incoming grant are copied onto the existing grant.
                Context.Entry(existing).CurrentValues.SetValues(grant);
            }
            // One save covers both the insert and the update path, so a grant is written in a
            // single call.
            await Context.SaveChangesAsync();
        }

        /// <summary>
        /// Gets the grant.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual async Task<PersistedGrant> GetAsync(string key)
        {
            // Returns null when no grant has the key; the result is untracked, so edits to it are
            // not saved by a later save on this context.
            return await Context.Set<PersistedGrant>().AsNoTracking().FirstOrDefaultAsync(x => x.Key == key);
        }

        /// <summary>
        /// Gets all grants matching the given filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public virtual async Task<IEnumerable<PersistedGrant>> GetAllAsync(PersistedGrantFilter filter)
        {
            // Each filter field applies only when non-blank, so an empty filter returns every
            // stored grant.
            var query = Context.Set<PersistedGrant>().AsNoTracking();

            if (!String.IsNullOrWhiteSpace(filter.ClientId)) query = query.Where(x => x.ClientId == filter.ClientId);
            if (!String.IsNullOrWhiteSpace(filter.SessionId)) query = query.Where(x => x.SessionId == filter.SessionId);
            if (!String.IsNullOrWhiteSpace(filter.Type)) query = query.Where(x => x.Type == filter.Type);
            if (!String.IsNullOrWhiteSpace(filter.SubjectId)) query = query.Where(x => x.SubjectId == filter.SubjectId);

            // The query runs here, so the caller gets a finished array rather than a deferred
            // query.
            return await query.ToArrayAsync();
        }

        /// <summary>
        /// Removes the grant by key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public virtual async Task RemoveAsync(string key)
        {
            // Removing a missing key does nothing and skips the save.
            var existing = Context.Set<PersistedGrant>().SingleOrDefault(x => x.Key == key);
            if (existing != null)
            {
                Context.Set<PersistedGrant>().Remove(existing);
                await Context.SaveChangesAsync();
            }
        }

        /// <summary>
        /// Removes all grants matching the given filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        /// <returns></returns>
        public virtual async Task RemoveAllAsync(PersistedGrantFilter filter)
        {
            // The query stays tracked so the loaded grants can be passed straight to Remove.
            var persistedGrants = Context.Set<PersistedGrant>().AsQueryable();

            // As with GetAllAsync, blank fields are skipped, so an empty filter deletes every
            // grant.
            if (!String.IsNullOrWhiteSpace(filter.SubjectId)) persistedGrants = persistedGrants.Where(x => x.SubjectId == filter.SubjectId);
            if (!String.IsNullOrWhiteSpace(filter.SessionId)) persistedGrants = persistedGrants.Where(x => x.SessionId == filter.SessionId);
            if (!String.IsNullOrWhiteSpace(filter.ClientId)) persistedGrants = persistedGrants.Where(x => x.ClientId == filter.ClientId);
            if (!String.IsNullOrWhiteSpace(filter.Type)) persistedGrants = persistedGrants.Where(x => x.Type == filter.Type);

            var persistedGrantsContext = Context.Set<PersistedGrant>();
            // Matching rows are loaded into memory first and all removals go out in one save.
            foreach (var grant in await persistedGrants.ToArrayAsync())
            {
                persistedGrantsContext.Remove(grant);
            }
            await Context.SaveChangesAsync();
        }
    }
}
