namespace DorvoZa.Shared.Constants;

/// <summary>Role names carried in the game-addon server's session tokens.</summary>
public static class Roles
{
    public const string User = "User";
    public const string Admin = "Admin";
}
