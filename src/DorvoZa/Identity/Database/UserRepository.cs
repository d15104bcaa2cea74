using DorvoZa.Identity.Database.Interfaces;

namespace DorvoZa.Identity.Database;

public class UserRepository(GameAddonDbContext db) : IUserRepository
{
    public async Task UpdateLastLogin(string uid)
    {
        var user = await db.Users.FindAsync(uid) ?? throw new ArgumentException($"No user '{uid}'", nameof(uid));
        user.LastLogin = DateTimeOffset.UtcNow;
        await db.SaveChangesAsync();
    }
}
