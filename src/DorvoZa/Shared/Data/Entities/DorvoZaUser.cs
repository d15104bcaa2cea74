namespace DorvoZa.Shared.Data.Entities;

/// <summary>
/// A user of the OAuth server; Password holds the SHA-512 of the password (as the password validator compares it).
/// </summary>
public class DorvoZaUser
{
    public int Id { get; set; }
    public string Username { get; set; } = "";
    public string Password { get; set; } = "";
    public string Email { get; set; } = "";
    public string Name { get; set; } = "";
}
