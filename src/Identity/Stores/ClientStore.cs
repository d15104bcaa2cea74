using Identity.Interfaces;
using Microsoft.EntityFrameworkCore;
#pragma warning disable CS1591

namespace Identity.Stores;

public class ClientStore(MwlDBContext db) : IClientStore
{
    public async Task<ClientContext> GetContextAsync(string? returnUrl)
    {
        if (string.IsNullOrEmpty(returnUrl)) return new ClientContext(null, null);
        var clients = await db.Clients.Where(c => c.Uri != null).ToListAsync();
        var client = clients.FirstOrDefault(c => returnUrl.StartsWith(c.Uri!, StringComparison.OrdinalIgnoreCase));
        return new ClientContext(client?.Id, client?.Name);
    }

    public async Task<MwlClient?> GetClientAsync(string? clientId) =>
        clientId is null ? null : await db.Clients.FirstOrDefaultAsync(c => c.Id == clientId);
}
