using Identity.Interfaces;
using Microsoft.AspNetCore.Identity;
#pragma warning disable CS1591

namespace Identity.Stores;

/// <summary>
/// Accounts and password-change tokens in <see cref="MwlDBContext"/>; passwords are kept as ASP.NET Identity hashes.
/// </summary>
public class AccountStore(MwlDBContext db, IHttpContextAccessor httpContextAccessor) : IAccountStore
{
    public int ExpiresIn => 3600;

    public async Task<PasswordChangeToken> GetChangeTokenAsync()
    {
        var request = httpContextAccessor.HttpContext!.Request;
        string? token = request.Query["token"];
        if (string.IsNullOrEmpty(token) && request.HasFormContentType) token = (await request.ReadFormAsync())["token"];
        return await FindAsync(token);
    }

    public async Task<PasswordChangeToken> ChangePasswordAndVerifyTokenAsync(string token, string returnUrl, string? newPassword)
    {
        var found = await FindAsync(token);
        if (!found.IsValidPair(token, returnUrl) || string.IsNullOrEmpty(newPassword)) return PasswordChangeToken.Invalid;

        var stored = (await db.ChangeTokens.FindAsync(token))!;
        var user = (await db.Users.FindAsync(stored.UserId))!;
        user.PasswordHash = new PasswordHasher<MwlUser>().HashPassword(user, newPassword);
        db.ChangeTokens.Remove(stored);
        await db.SaveChangesAsync();
        return found;
    }

    private async Task<PasswordChangeToken> FindAsync(string? token)
    {
        if (string.IsNullOrEmpty(token)) return PasswordChangeToken.Invalid;
        var stored = await db.ChangeTokens.FindAsync(token);
        if (stored is null || stored.Expires <= DateTimeOffset.UtcNow) return PasswordChangeToken.Invalid;
        var user = await db.Users.FindAsync(stored.UserId);
        if (user is null) return PasswordChangeToken.Invalid;
        return new PasswordChangeToken(stored.Token, stored.ReturnUrl, user.Login, user.Name, true);
    }
}
