/*
 * Registers users, checks password logins and signs users in through a social provider against an
 * identity database, returning result tuples with error text instead of throwing. Password
 * registration and social sign-in apply the same invitation checks in order: the code must exist,
 * be active, be unexpired and be unclaimed. With a valid invitation, the user is saved first, then
 * moderator-created invitations add an enterprise admin record, and only then is the invitation
 * marked claimed in a second save. Passwords are stored and compared as SHA-256 digests of their
 * UTF-8 bytes. Social sign-in resolves the provider from the request's services, fetches its
 * user-info endpoint with the bearer token, and then either updates an existing user or creates
 * one.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.Models;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.IdentityModel.Tokens;
using DorvoZa.OAuth;

namespace DorvoZa.Identity;

public static class UserManagementService
{
    /// <summary>
    /// Checks run in order, so an existing username with a short password reports the duplicate
    /// first, and a null password gets the length error.
    /// </summary>
    public static async Task<(bool Success, long UserId, string Error)> RegisterUserAsync(IdentityDbContext db, string username, string password, string? email, string? invitationCode, int defaultGroupId)
    {
        try
        {
            if (db.Users.Any(u => u.Username == username))
                return (false, 0, "User already exists");
            // Length counts UTF-16 chars, so "abcdefg" (7) fails and "abcdefgh" (8) passes.
            if (password == null || password.Length < 8)
                return (false, 0, "Password must be at least 8 characters long.");

            // Validate invitation code if provided
            if (!string.IsNullOrEmpty(invitationCode))
            {
                var invitation = db.InvitationCodes.FirstOrDefault(c => c.Code == invitationCode);
                if (invitation == null)
                    return (false, 0, "Invalid invitation code");
                if (!invitation.IsActive)
                    return (false, 0, "Invitation code is not active");
                // A null ExpiresAt means the code never expires, and the comparison uses UTC.
                if (invitation.ExpiresAt.HasValue && invitation.ExpiresAt < DateTime.UtcNow)
                    return (false, 0, "Invitation code has expired");
                if (invitation.IsClaimed)
                    return (false, 0, "Invitation code has already been used");

                // The invitation's Email takes priority over the caller's email, with an empty
                // string if both are null.
                var user = new User
                {
                    Username = username,
                    Email = invitation.Email ?? email ?? "",
                    PasswordHash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(password)),
                    InvitationCodeId = invitation.Id,
                    DateJoined = DateTime.UtcNow,
                    LastLogin = DateTime.UtcNow
                };
                // If this is an employer invitation, automatically grant enterprise management capability
                if (invitation.CreatedByModeratorId.HasValue && invitation.SignupAsEmployer)
                    user.IsEnterpriseManager = true;
                db.Users.Add(user);
                // The user row is committed before the invitation changes, so if creating the
                // admin record throws, the code stays unclaimed while the user already exists.
                await db.SaveChangesAsync();

                // Any moderator-created invitation adds the admin record, not only employer ones,
                // whereas IsEnterpriseManager above also needs SignupAsEmployer.
                if (invitation.CreatedByModeratorId.HasValue)
                    await EnsureEmployerEnterpriseAdminAsync(db, user);

                invitation.IsClaimed = true;
                invitation.ClaimedName = user.Username;
                await db.SaveChangesAsync();
                return (true, user.Id, "");
            }
            else
            {
                var user = new User
                {
                    Username = username,
                    Email = email ?? "",
                    PasswordHash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(password)),
                    DateJoined = DateTime.UtcNow,
                    LastLogin = DateTime.UtcNow
                };
                db.Users.Add(user);
                await db.SaveChangesAsync();

                return (true, user.Id, "");
            }
        }
        catch (Exception ex)
        {
            // Any exception, database errors included, becomes the error text, and a user saved
            // before the failure is not removed.
            return (false, 0, ex.Message);
        }
    }

    public static async Task<(bool Success, long UserId, string Error)> LoginUserAsync(IdentityDbContext db, string username, string password)
    {
        try
        {
            var user = db.Users.FirstOrDefault(u => u.Username == username);
            if (user == null) return (false, 0, "Invalid username or password");
            // Users created through SocialLoginAsync get no PasswordHash, so they end up here.
            if (user.PasswordHash == null) return (false, 0, "This account uses a different login method");

            var hash = System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(password));
            // FixedTimeEquals takes time independent of where the digests differ, and an unknown
            // user and a wrong password share one message.
            if (!System.Security.Cryptography.CryptographicOperations.FixedTimeEquals(hash, user.PasswordHash))
                return (false, 0, "Invalid username or password");

            user.LastLogin = DateTime.UtcNow;
            await db.SaveChangesAsync();
            return (true, user.Id, "");
        }
        catch (Exception ex)
        {
            return (false, 0, ex.Message);
        }
    }

    public static async Task<(string? Error, string? Username, string? Email)> SocialLoginAsync(IdentityDbContext db, string accessToken, string providerName, string? invitationCode, int defaultGroupId)
    {
        try
        {
            // The null-forgiving operator only silences the warning, so outside a request this
            // throws and the catch returns it as the error.
            var oauthConfigService = AppHttpContext.RequestServices!.GetRequiredService<OAuthConfigService>();
            var providerConfig = oauthConfigService.GetProvider(providerName);
            if (providerConfig == null) return ("Unsupported provider", null, null);

            // A new HttpClient is built per call, carrying the caller's token as its default
            // Authorization header.
            var httpClient = new HttpClient { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Bearer", accessToken) } };
            var request = new HttpRequestMessage { Method = HttpMethod.Get, RequestUri = new Uri(providerConfig.UserInfoUrl) };
            var response = await httpClient.SendAsync(request);

            if (!response.IsSuccessStatusCode)
            {
                return ("Failed to fetch user information", null, null);
            }

            var content = await response.Content.ReadAsStringAsync();
            // A JSON body of null yields null here, while malformed JSON throws and is reported by
            // the catch.
            var userInfo = JsonSerializer.Deserialize<SocialUserInfo>(content);

            if (userInfo == null)
            {
                return ("Failed to parse user information", null, null);
            }

            // Matches a user whose numeric Id, as a decimal string, equals the provider's sub,
            // e.g. Id 42 matches sub "42".
            var existingUser = db.Users.FirstOrDefault(u => u.Id.ToString() == userInfo.Sub);
            if (existingUser != null)
            {
                existingUser.LastLogin = DateTime.UtcNow;
                await db.SaveChangesAsync();
                return ("", existingUser.Username ?? "", existingUser.Email ?? "");
            }

            // Uses the trimmed email if it is non-blank, otherwise the first non-empty trimmed
            // value among profile, picture, given and family name, otherwise "unknown", e.g. email
            // "  ", profile null, picture "" and given name " Sam " gives "Sam".
            var email1 = ((userInfo.Email ?? "").Trim() == "" ? null : (userInfo.Email ?? "").Trim())
                      ?? new[] { userInfo.Profile, userInfo.Picture, userInfo.GivenName, userInfo.FamilyName }
                            .Select(u => u?.Trim())
                            .FirstOrDefault(u => !string.IsNullOrEmpty(u))
                      ?? "unknown";

            // Check if email already exists for another account
            if (db.Users.Any(u => u.Email == email1))
                return ("Email already registered", null, null);

            // Falls back to "user_" plus at most the first 8 chars of sub, so sub "abc" gives
            // "user_abc" and "1234567890" gives "user_12345678".
            var name = userInfo.PreferredUsername ?? userInfo.Name ?? $"user_{userInfo.Sub[..Math.Min(8, userInfo.Sub.Length)]}";

            // Validate invitation code if provided
            if (!string.IsNullOrEmpty(invitationCode))
            {
                var invitation = db.InvitationCodes.FirstOrDefault(c => c.Code == invitationCode);
                if (invitation == null)
                    return ("Invalid invitation code", null, null);
                if (!invitation.IsActive)
                    return ("Invitation code is not active", null, null);
                if (invitation.ExpiresAt.HasValue && invitation.ExpiresAt < DateTime.UtcNow)
                    return ("Invitation code has expired", null, null);
                if (invitation.IsClaimed)
                    return ("Invitation code has already been used", null, null);

                // No PasswordHash is set, so LoginUserAsync later refuses a password login for
                // this account.
                var newUser = new User
                {
                    Username = name,
                    Email = email1,
                    DateJoined = DateTime.UtcNow,
                    LastLogin = DateTime.UtcNow,
                    InvitationCodeId = invitation.Id
                };
                // If this is an employer invitation, automatically grant enterprise management capability
                if (invitation.CreatedByModeratorId.HasValue && invitation.SignupAsEmployer)
                    newUser.IsEnterpriseManager = true;
                db.Users.Add(newUser);
                await db.SaveChangesAsync();

                if (invitation.CreatedByModeratorId.HasValue)
                    await EnsureEmployerEnterpriseAdminAsync(db, newUser);

                invitation.IsClaimed = true;
                invitation.ClaimedName = name;
                await db.SaveChangesAsync();
                // Success is signalled by an empty error string, not null.
                return ("", newUser.Username, newUser.Email);
            }
            else
            {
                var newUser = new User
                {
                    Username = name,
                    Email = email1,
                    DateJoined = DateTime.UtcNow,
                    LastLogin = DateTime.UtcNow,
                };
                db.Users.Add(newUser);
                await db.SaveChangesAsync();
                return ("", newUser.Username, newUser.Email);
            }
        }
        catch (Exception ex)
        {
            // Unlike the other methods, the full exception text with its stack trace is returned.
            return (ex.ToString(), null, null);
        }
    }

    private static async System.Threading.Tasks.Task EnsureEmployerEnterpriseAdminAsync(IdentityDbContext db, User user)
    {
        // The admin record is keyed by the user's Discord value, falling back to Email, and a
        // blank key skips the record entirely.
        var discord = user.Discord ?? user.Email;
        if (string.IsNullOrWhiteSpace(discord)) return;
        // FindAsync looks up by key, so an existing record is left unchanged and repeated
        // registrations don't add duplicates.
        var existing = await db.EnterpriseAdmins.FindAsync(discord);
        if (existing == null)
        {
            // A new enterprise admin starts with an empty program list.
            db.EnterpriseAdmins.Add(new EnterpriseAdmin { Discord = discord, AllowedProgramIds = new List<int>() });
            await db.SaveChangesAsync();
        }
    }
}
