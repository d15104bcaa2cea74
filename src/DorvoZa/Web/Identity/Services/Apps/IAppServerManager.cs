/*
 * Defines the async contract for storing app server configurations: listing all, looking them up
 * by id or name, and creating, updating or deleting them. Every method accepts an optional
 * cancellation token.
 */
using System.Text.Json;
using DorvoZa.Web.Identity.Models.Apps;

namespace DorvoZa.Web.Identity.Services.Apps
{
    public interface IAppServerManager
    {
        Task<List<AppServerConfig>> LoadAllAsync(CancellationToken ct = default);
        /// <summary>
        /// The nullable return type lets an implementation return null when no entry matches.
        /// </summary>
        Task<AppServerConfig?> GetByIdAsync(string id, CancellationToken ct = default);
        Task<AppServerConfig?> GetByNameAsync(string name, CancellationToken ct = default);

        Task<AppServerConfig> CreateAsync(AppServerConfig config, CancellationToken ct = default);
        Task<bool> UpdateAsync(string id, AppServerConfig updated, CancellationToken ct = default);
        Task<bool> DeleteAsync(string id, CancellationToken ct = default);
    }
}
