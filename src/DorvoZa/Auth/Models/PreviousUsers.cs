namespace DorvoZa.Auth.Models;

/// <summary>
/// The users remembered on this machine (previous-users.json).
/// </summary>
public class PreviousUsers
{
    public List<PreviousUsersEntry> Entries { get; set; } = new();
}

public class PreviousUsersEntry
{
    public string Username { get; set; } = string.Empty;
    public string? ClientId { get; set; }
    public DateTimeOffset LastLoginUtc { get; set; }
}
