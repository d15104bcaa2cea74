using DorvoZa.Identity.Database;
using DorvoZa.Utility.Interfaces;
using Microsoft.EntityFrameworkCore;
using Operations;

namespace DorvoZa.Server.Implementations.Services;

public class UpdateService(GameAddonDbContext db) : IUpdateService
{
    /// <summary>Licences the user does not hold (or that ran out) are left alone.</summary>
    public async Task UpdateUser(string uid, string username, List<LicenseType> activeLicenses, string userId)
    {
        var now = DateTimeOffset.UtcNow;
        var held = await db.Licenses.Where(l => l.UserId == uid && activeLicenses.Contains(l.Type)).ToListAsync();
        foreach (var license in held.Where(l => l.ExpiresAt > now)) license.Username = username;
        await db.SaveChangesAsync();
    }
}
