/*
 * Reads and changes a user's profile and role memberships through an Entity Framework context.
 * Each role is its own table of UserRole rows, and each row is tied to a user by a Discord string
 * holding the user's email or username. Eight "user" role tables and eight "capability" tables are
 * mapped by role name in dictionaries that are rebuilt inside each method. GetUserProfile reports
 * the roles a user holds as JSON, UpdateUserProfile overwrites the supplied fields and cleans the
 * About text, and UpdateUserRoles adds and removes rows by role name. Both write methods stage
 * their changes on the context and commit them with one SaveChanges at the end.
 */
using System.Security.Cryptography;
using System.Text.Json;
using DorvoZa.Identity.Models;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity;

public static class UserProfileService
{
    /// <summary>
    /// Returns a JSON string in every case: success false with a message when no user matches,
    /// otherwise the profile fields, the role names found and the invitation codes this user
    /// created.
    /// </summary>
    public static string GetUserProfile(IdentityDbContext db, string userId)
    {
        // The numeric Id is compared as text, so userId "42" matches the user whose Id is 42.
        var user = db.Users.FirstOrDefault(u => u.Id.ToString() == userId);
        if (user == null) return JsonSerializer.Serialize(new { success = false, message = "User not found." });
        var roles = new List<string>();
        var userRoleTables = new Dictionary<string, DbSet<UserRole>>
        {
            ["admins"] = db.AdminRoles, ["moderators"] = db.ModeratorRoles,
            ["faculty"] = db.FacultyRoles, ["staff"] = db.StaffRoles,
            ["md"] = db.MdRoles, ["support"] = db.SupportRoles,
            ["bugcalc"] = db.BugcalcRoles, ["unlimited"] = db.UnlimitedRoles
        };
        foreach (var (role, table) in userRoleTables)
        {
            // A role counts when a row's Discord equals the user's Email or Username. Otherwise it
            // counts when the user's own RoleIds list names the role, compared case-insensitively,
            // so "ADMINS" in RoleIds still yields "admins".
            if (table.Any(r => r.Discord == user.Email) || table.Any(r => r.Discord == user.Username))
                roles.Add(role);
            else if (user.RoleIds?.Contains(role, StringComparer.OrdinalIgnoreCase) == true)
                roles.Add(role);
        }
        var capabilityTables = new Dictionary<string, DbSet<UserRole>>
        {
            ["enterprise_managers"] = db.EnterpriseManagerRoles, ["enterprise_admins"] = db.EnterpriseAdminRoles,
            ["enterprise_users"] = db.EnterpriseUserRoles, ["dashboard_managers"] = db.DashboardManagerRoles,
            ["dashboard_users"] = db.DashboardUserRoles, ["unlimited_code_users"] = db.UnlimitedCodeUserRoles,
            ["manual_managers"] = db.ManualManagerRoles, ["manual_users"] = db.ManualUserRoles
        };
        // Capability roles are matched by the same two rules and appended to the same list, so the
        // JSON "roles" array holds both kinds.
        foreach (var (role, table) in capabilityTables)
        {
            if (table.Any(r => r.Discord == user.Email) || table.Any(r => r.Discord == user.Username))
                roles.Add(role);
            else if (user.RoleIds?.Contains(role, StringComparer.OrdinalIgnoreCase) == true)
                roles.Add(role);
        }
        // Codes are selected by numeric user Id, not by email or username.
        var codes = db.InvitationCodes.Where(ic => ic.CreatedByModeratorId == user.Id).ToList();
        return JsonSerializer.Serialize(new
        {
            success = true,
            username = user.Username, email = user.Email, discord = user.Discord,
            nickname = user.Nickname, name = user.Name,
            firstName = user.FirstName, lastName = user.LastName, contact = user.Contact,
            primaryAddress = user.PrimaryAddress, about = user.About,
            website1 = user.Website1, website2 = user.Website2,
            public_profile = user.PublicProfile,
            title = user.Title, isEnterpriseManager = user.IsEnterpriseManager, enterpriseId = user.EnterpriseId,
            id = user.Id, dateJoined = user.DateJoined, lastLogin = user.LastLogin,
            roles, invitationCodes = codes
        });
    }

    /// <summary>
    /// Returns an empty string on success or an error message. Nothing is saved when the user is
    /// not found.
    /// </summary>
    public static string UpdateUserProfile(IdentityDbContext db, string userId, UpdateUserProfileRequest req)
    {
        var user = db.Users.FirstOrDefault(u => u.Id.ToString() == userId);
        if (user == null) return "User not found.";
        // Null or whitespace-only values leave these five name fields unchanged, so they cannot be
        // cleared through this method.
        if (!string.IsNullOrWhiteSpace(req.NewDiscord)) user.Discord = req.NewDiscord;
        if (!string.IsNullOrWhiteSpace(req.NewNickname)) user.Nickname = req.NewNickname;
        if (!string.IsNullOrWhiteSpace(req.NewName)) user.Name = req.NewName;
        if (!string.IsNullOrWhiteSpace(req.NewFirstName)) user.FirstName = req.NewFirstName;
        if (!string.IsNullOrWhiteSpace(req.NewLastName)) user.LastName = req.NewLastName;
        // These fields are skipped only when null, so an empty string clears them.
        if (req.NewContact != null) user.Contact = req.NewContact;
        if (req.NewPrimaryAddress != null) user.PrimaryAddress = req.NewPrimaryAddress;
        if (req.NewAbout != null) user.About = req.NewAbout;
        if (req.NewWebsite1 != null) user.Website1 = req.NewWebsite1;
        if (req.NewWebsite2 != null) user.Website2 = req.NewWebsite2;
        if (req.NewPublicProfile != null) user.PublicProfile = req.NewPublicProfile;
        // Runs on every call, even when NewAbout was not given, and a null About becomes an empty
        // string. The lookahead spares tags named p, br, b, i or u. Other matched tags are
        // removed, and for a paired element the removal takes in the text up to its closing tag.
        user.About = new System.Text.RegularExpressions.Regex(@"<(?!\s*(?:/)?(?:p|br|b|i|u)(?:\s[^>]*)?>)\b[^<>\/]+(?:\s+[^<>]*)?(?:/?>|>(?:.*?)<\/[^>]+>)").Replace((user.About ?? "").Trim(), "");
        // Strips attributes and spacing from the allowed tags while keeping their name and slash,
        // so "< /p  >" becomes "</p>" and "<b style=x>" becomes "<b>".
        user.About = new System.Text.RegularExpressions.Regex(@"<\s*(/?)\s*(p|br|b|i|u)\b[^>]*>", System.Text.RegularExpressions.RegexOptions.IgnoreCase).Replace(user.About, "<$1$2>");
        db.SaveChanges();
        return "";
    }

    /// <summary>
    /// Returns an error text and three empty strings on failure. On success it returns an empty
    /// error, the username, the role list joined with commas and "add" or "remove".
    /// </summary>
    public static (string Error, string AffectedUser, string Role, string ActionType) UpdateUserRoles(IdentityDbContext db, int affectedUserId, List<string>? addRoles, List<string>? removeRoles)
    {
        var user = db.Users.FirstOrDefault(u => u.Id == affectedUserId);
        if (user == null) return ("User not found.", "", "", "");
        var discord = user.Discord ?? user.Email;
        // Discord is used first and Email only when Discord is null, so both must be missing or
        // blank for this error.
        if (string.IsNullOrWhiteSpace(discord)) return ("User has no Discord or email assigned.", "", "", "");

        if (addRoles != null)
        {
            foreach (var role in addRoles)
            {
                // Dictionary lookups here are case-sensitive, unlike the RoleIds check in
                // GetUserProfile. A name found in neither dictionary is skipped without an error.
                var userRoleTables = new Dictionary<string, DbSet<UserRole>>
                {
                    ["admins"] = db.AdminRoles, ["moderators"] = db.ModeratorRoles,
                    ["faculty"] = db.FacultyRoles, ["staff"] = db.StaffRoles,
                    ["md"] = db.MdRoles, ["support"] = db.SupportRoles,
                    ["bugcalc"] = db.BugcalcRoles, ["unlimited"] = db.UnlimitedRoles
                };

                if (userRoleTables.TryGetValue(role, out var table))
                {
                    // Remove any existing capability rows for this user before assigning a single user role
                    if (role == "admins") RemoveExistingCapabilities(db, user.Email, user.Username);

                    var existing = table.FirstOrDefault(r => r.Discord == user.Email || r.Discord == user.Username);
                    // A new row is keyed by Email, or by Username when Email is null, so an
                    // existing row under either value prevents a duplicate.
                    if (existing == null)
                        table.Add(new UserRole { Discord = user.Email ?? user.Username });
                    // Ensure account has an AdminAttribute row when assigned role 'admins'
                    if (role == "admins")
                    {
                        // The query reads from the database, which still returns rows only marked
                        // Deleted in the tracker. AsEnumerable moves the state filter into memory
                        // so those rows are ignored and a fresh attribute with RankIndex 0 is
                        // added.
                        var hasAttr = db.AdminAttributes.Where(a => a.Discord == user.Email || a.Discord == user.Username || a.Discord == user.Id.ToString()).AsEnumerable().Any(a => db.Entry(a).State != EntityState.Deleted);
                        if (!hasAttr)
                            db.AdminAttributes.Add(new AdminAttribute { Discord = user.Email ?? user.Username, RankIndex = 0, Name = user.Name ?? user.Username });
                    }
                    // Skips the capability lookup, since a name can only be in one dictionary.
                    continue;
                }

                var capabilityTables = new Dictionary<string, DbSet<UserRole>>
                {
                    ["enterprise_managers"] = db.EnterpriseManagerRoles, ["enterprise_admins"] = db.EnterpriseAdminRoles,
                    ["enterprise_users"] = db.EnterpriseUserRoles, ["dashboard_managers"] = db.DashboardManagerRoles,
                    ["dashboard_users"] = db.DashboardUserRoles, ["unlimited_code_users"] = db.UnlimitedCodeUserRoles,
                    ["manual_managers"] = db.ManualManagerRoles, ["manual_users"] = db.ManualUserRoles
                };

                if (capabilityTables.TryGetValue(role, out var capTable))
                {
                    var existing = capTable.FirstOrDefault(r => r.Discord == user.Email || r.Discord == user.Username);
                    if (existing == null)
                        capTable.Add(new UserRole { Discord = user.Email ?? user.Username });
                }
            }
        }

        if (removeRoles != null)
        {
            foreach (var role in removeRoles)
            {
                var userRoleTables = new Dictionary<string, DbSet<UserRole>>
                {
                    ["admins"] = db.AdminRoles, ["moderators"] = db.ModeratorRoles,
                    ["faculty"] = db.FacultyRoles, ["staff"] = db.StaffRoles,
                    ["md"] = db.MdRoles, ["support"] = db.SupportRoles,
                    ["bugcalc"] = db.BugcalcRoles, ["unlimited"] = db.UnlimitedRoles
                };

                if (userRoleTables.TryGetValue(role, out var table))
                {
                    // ToList reads the matches first so rows are not removed from the set while it
                    // is still being enumerated.
                    foreach (var r in table.Where(r => r.Discord == user.Email || r.Discord == user.Username).ToList())
                        table.Remove(r);
                    if (role == "admins")
                    {
                        // Attributes are also matched on the user's Id as text, in addition to
                        // email and username.
                        foreach (var a in db.AdminAttributes.Where(a => a.Discord == user.Email || a.Discord == user.Username || a.Discord == user.Id.ToString()).ToList())
                            db.AdminAttributes.Remove(a);
                    }
                    continue;
                }

                var capabilityTables = new Dictionary<string, DbSet<UserRole>>
                {
                    ["enterprise_managers"] = db.EnterpriseManagerRoles, ["enterprise_admins"] = db.EnterpriseAdminRoles,
                    ["enterprise_users"] = db.EnterpriseUserRoles, ["dashboard_managers"] = db.DashboardManagerRoles,
                    ["dashboard_users"] = db.DashboardUserRoles, ["unlimited_code_users"] = db.UnlimitedCodeUserRoles,
                    ["manual_managers"] = db.ManualManagerRoles, ["manual_users"] = db.ManualUserRoles
                };

                if (capabilityTables.TryGetValue(role, out var capTable))
                {
                    foreach (var r in capTable.Where(r => r.Discord == user.Email || r.Discord == user.Username).ToList())
                        capTable.Remove(r);
                }
            }
        }

        // Commits all staged adds and removes together, so nothing done above is saved if the
        // method returns early.
        db.SaveChanges();
        // Role lists the added names when any were given, otherwise the removed ones. ActionType
        // is "add" whenever addRoles is non-null, so passing addRoles null and removeRoles
        // ["staff"] gives ("", username, "staff", "remove").
        return ("", user.Username, addRoles != null && addRoles.Count > 0 ? string.Join(",", addRoles) : string.Join(",", removeRoles ?? new List<string>()), addRoles != null ? "add" : "remove");
    }

    /// <summary>
    /// Deletes this user's rows from every role table except AdminRoles and deletes attribute rows
    /// keyed by email or username. Rows keyed by the user's Id text are left in place. Changes stay
    /// staged until the caller saves.
    /// </summary>
    private static void RemoveExistingCapabilities(IdentityDbContext db, string email, string username)
    {
        var all = new[] { db.ModeratorRoles, db.FacultyRoles, db.StaffRoles, db.MdRoles, db.SupportRoles, db.BugcalcRoles, db.UnlimitedRoles,
                          db.EnterpriseManagerRoles, db.EnterpriseAdminRoles, db.EnterpriseUserRoles,
                          db.DashboardManagerRoles, db.DashboardUserRoles, db.UnlimitedCodeUserRoles,
                          db.ManualManagerRoles, db.ManualUserRoles };
        foreach (var table in all)
            foreach (var r in table.Where(r => r.Discord == email || r.Discord == username).ToList())
                table.Remove(r);
        var attr = db.AdminAttributes.Where(a => a.Discord == email || a.Discord == username).ToList();
        foreach (var a in attr) db.AdminAttributes.Remove(a);
    }
}
