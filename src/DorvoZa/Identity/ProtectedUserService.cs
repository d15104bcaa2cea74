using System.Text.Json;
using DorvoZa.Infrastructure.Data;
using DorvoZa.Infrastructure.Entities;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity;

/// <summary>
/// Service for managing protected user roles that cannot be removed.
/// </summary>
public interface IProtectedUserService
{
    /// <summary>
    /// Gets the list of protected role names for a user.
    /// </summary>
    Task<List<string>> GetProtectedRolesAsync(Guid userId);

    /// <summary>
    /// Gets the list of roles that can be removed from a user.
    /// </summary>
    Task<List<string>> GetRemovableRolesAsync(Guid userId);

    /// <summary>
    /// Checks if a specific role for a user is protected.
    /// </summary>
    Task<bool> IsRoleProtectedAsync(Guid userId, string roleName);

    /// <summary>
    /// Sets protected roles for a user (called by admin).
    /// </summary>
    Task SetProtectedRolesAsync(Guid userId, List<string> roleNames, Guid? adminId = null);

    /// <summary>
    /// Removes protection from a specific role for a user.
    /// </summary>
    Task RemoveProtectionAsync(Guid userId, string roleName, Guid? adminId = null);
}

/// <summary>
/// Implementation of protected user service using the identity database.
/// </summary>
public class ProtectedUserService : IProtectedUserService
{
    private readonly IdentityDbContext _db;

    public ProtectedUserService(IdentityDbContext db)
    {
        _db = db;
    }

    // Roles that can never be protected (system roles)
    private static readonly HashSet<string> NeverProtectableRoles = new()
    {
        "Registered"
    };

    public async Task<List<string>> GetProtectedRolesAsync(Guid userId)
    {
        var entity = await _db.ProtectedUsers.FirstOrDefaultAsync(p => p.UserId == userId);
        // A missing row and a row with IsProtected false both mean the user has no protected
        // roles.
        if (entity == null || !entity.IsProtected)
            return new();

        // Stored text that is not a JSON string array, or is the JSON literal null, yields an
        // empty list instead of an error.
        try
        {
            var roles = entity.ProtectedRoles != null 
                ? JsonSerializer.Deserialize<List<string>>(entity.ProtectedRoles) ?? new()
                : new();
            return roles;
        }
        catch
        {
            return new();
        }
    }

    public async Task<List<string>> GetRemovableRolesAsync(Guid userId)
    {
        // Get all current roles
        var userRoles = await _db.UserRoles
            .Where(ur => ur.UserId == userId)
            .Select(ur => ur.Role.Name)
            .ToListAsync();

        var protectedRoles = await GetProtectedRolesAsync(userId);

        // Matching is exact and case-sensitive. Protected names that the user does not hold have
        // no effect.
        return userRoles.Where(r => !protectedRoles.Contains(r)).ToList();
    }

    public async Task<bool> IsRoleProtectedAsync(Guid userId, string roleName)
    {
        // This is checked before the lookup, so this role reports false even if the stored list
        // names it.
        if (NeverProtectableRoles.Contains(roleName))
            return false;

        var protectedRoles = await GetProtectedRolesAsync(userId);
        return protectedRoles.Contains(roleName);
    }

    /// <summary>
    /// Replaces the whole stored list rather than merging. For example, ["Admin", "Registered",
    /// "Admin"] stores ["Admin"] with IsProtected true, and ["Registered"] alone stores [] with
    /// IsProtected false.
    /// </summary>
    public async Task SetProtectedRolesAsync(Guid userId, List<string> roleNames, Guid? adminId = null)
    {
        // Filter out never-protectable roles
        var validRoles = roleNames.Where(r => !NeverProtectableRoles.Contains(r)).Distinct().ToList();

        var entity = await _db.ProtectedUsers.FirstOrDefaultAsync(p => p.UserId == userId);
        
        // The row is never deleted here. Clearing protection only sets IsProtected to false.
        if (entity == null)
        {
            entity = new ProtectedUserEntity
            {
                Id = Guid.NewGuid(),
                UserId = userId,
                IsProtected = validRoles.Count > 0,
                ProtectedRoles = JsonSerializer.Serialize(validRoles),
                SetAt = DateTime.UtcNow,
                SetById = adminId
            };
            _db.ProtectedUsers.Add(entity);
        }
        else
        {
            entity.IsProtected = validRoles.Count > 0;
            entity.ProtectedRoles = JsonSerializer.Serialize(validRoles);
            entity.SetAt = DateTime.UtcNow;
            entity.SetById = adminId;
        }

        await _db.SaveChangesAsync();
    }

    public async Task RemoveProtectionAsync(Guid userId, string roleName, Guid? adminId = null)
    {
        var entity = await _db.ProtectedUsers.FirstOrDefaultAsync(p => p.UserId == userId);
        if (entity == null)
            return;

        // If the stored text cannot be parsed, the row is left unchanged.
        try
        {
            var roles = entity.ProtectedRoles != null
                ? JsonSerializer.Deserialize<List<string>>(entity.ProtectedRoles) ?? new()
                : new();

            // Removing a name that is not in the list still saves and updates SetAt and SetById.
            roles.Remove(roleName);

            // Keeps IsProtected matched to the list, the same way SetProtectedRolesAsync does.
            entity.IsProtected = roles.Count > 0;
            entity.ProtectedRoles = JsonSerializer.Serialize(roles);
            entity.SetAt = DateTime.UtcNow;
            entity.SetById = adminId;

            await _db.SaveChangesAsync();
        }
        catch
        {
            // Ignore deserialization/serialization errors
        }
    }
}
