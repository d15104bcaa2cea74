namespace DorvoZa.Identity.Models;

/// <summary>An account of the user database (unsalted SHA-256 password hash, or none for social logins).</summary>
public class User
{
    public long Id { get; set; }
    public string Username { get; set; } = "";
    public string Email { get; set; } = "";
    public byte[]? PasswordHash { get; set; }
    public long? InvitationCodeId { get; set; }
    public DateTime DateJoined { get; set; }
    public DateTime LastLogin { get; set; }
    public bool IsEnterpriseManager { get; set; }
    public int? EnterpriseId { get; set; }
    public string? Discord { get; set; }
    public string? Nickname { get; set; }
    public string? Name { get; set; }
    public string? FirstName { get; set; }
    public string? LastName { get; set; }
    public string? Contact { get; set; }
    public string? PrimaryAddress { get; set; }
    public string? About { get; set; }
    public string? Website1 { get; set; }
    public string? Website2 { get; set; }
    public bool? PublicProfile { get; set; }
    public string? Title { get; set; }
    public List<string>? RoleIds { get; set; }
}

public class InvitationCode
{
    public long Id { get; set; }
    public string Code { get; set; } = "";
    public string? Email { get; set; }
    public bool IsActive { get; set; }
    public DateTime? ExpiresAt { get; set; }
    public bool IsClaimed { get; set; }
    public string? ClaimedName { get; set; }
    public long? CreatedByModeratorId { get; set; }
    public bool SignupAsEmployer { get; set; }
}

/// <summary>An enterprise administrator, keyed by Discord name (or e-mail).</summary>
public class EnterpriseAdmin
{
    [System.ComponentModel.DataAnnotations.Key]
    public string Discord { get; set; } = "";
    public List<int> AllowedProgramIds { get; set; } = new();
}

/// <summary>A row of one of the role/capability tables: the holder's Discord name or e-mail.</summary>
public class UserRole
{
    public int Id { get; set; }
    public string Discord { get; set; } = "";
}

public class AdminAttribute
{
    public int Id { get; set; }
    public string Discord { get; set; } = "";
    public int RankIndex { get; set; }
    public string Name { get; set; } = "";
}

public class UpdateUserProfileRequest
{
    public string? NewDiscord { get; set; }
    public string? NewNickname { get; set; }
    public string? NewName { get; set; }
    public string? NewFirstName { get; set; }
    public string? NewLastName { get; set; }
    public string? NewContact { get; set; }
    public string? NewPrimaryAddress { get; set; }
    public string? NewAbout { get; set; }
    public string? NewWebsite1 { get; set; }
    public string? NewWebsite2 { get; set; }
    public bool? NewPublicProfile { get; set; }
}
