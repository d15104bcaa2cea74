namespace DorvoZa.Utility.Constants;

/// <summary>Claim types of the game-addon server's session tokens.</summary>
public static class Claims
{
    public const string Uid = "uid";
    public const string Username = "username";
    public const string Role = "role";
    public const string Host = "host";
    public const string Source = "source";
    public const string BattleTagIdentifier = "battletag";
}
