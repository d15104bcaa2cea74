namespace DorvoZa.Infrastructure.Entities;

/// <summary>A user whose listed roles may not be removed (ProtectedRoles holds a JSON array of role names).</summary>
public class ProtectedUserEntity
{
    public Guid Id { get; set; }
    public Guid UserId { get; set; }
    public bool IsProtected { get; set; }
    public string? ProtectedRoles { get; set; }
    public DateTime SetAt { get; set; }
    public Guid? SetById { get; set; }
}

/// <summary>A role a user holds.</summary>
public class UserRoleEntity
{
    public Guid UserId { get; set; }
    public Guid RoleId { get; set; }
    public RoleEntity Role { get; set; } = null!;
}

public class RoleEntity
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
}
