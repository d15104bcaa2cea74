using System.Security.Cryptography;

namespace DorvoZa.Identity.Auth.Services;

public static class Generators
{
    // Letters and digits that cannot be mistaken for one another (no 0/O, 1/l/I).
    private const string Friendly = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

    /// <summary>A random, readable string of <paramref name="length"/> characters.</summary>
    public static string GenerateFriendly(int length) => RandomNumberGenerator.GetString(Friendly, length);
}
