/*
 * Records carrying user and role data into and out of the identity layer: view models for reading,
 * and create and update requests for changes.
 */
namespace SYSAFEN.Identity.Models;

#region User Management DTOs

public record UserViewModel(
    string Id,
    string? Email,
    string? DisplayName,
    string? FirstName,
    string? LastName,
    bool IsActive,
    DateTime CreatedAt,
    DateTime? LastLoginAt,
    bool EmailConfirmed,
    IList<string> Roles);

public record CreateUserRequest(
    string Email,
    string Password,
    string? DisplayName,
    string? FirstName,
    string? LastName);

/// <summary>
/// All four fields are nullable, so a request can leave any of them unset.
/// </summary>
public record UpdateUserRequest(
    string? DisplayName,
    string? FirstName,
    string? LastName,
    bool? IsActive);

#endregion

#region Role Management DTOs

public record RoleViewModel(
    string Id,
    string? Name,
    string? Description,
    bool IsSystemRole,
    DateTime CreatedAt);

public record CreateRoleRequest(
    string Name,
    string? Description);

/// <summary>
/// Unlike CreateRoleRequest, Name may be null here.
/// </summary>
public record UpdateRoleRequest(
    string? Name,
    string? Description);

#endregion
