/*
 * Carries the authorization code or error received on the callback. Empty strings mark values not
 * received.
 */
namespace BravoNo.Identity.Server;

public struct Token
{
    public string Code { get; set; }
    public string Error { get; set; }
    
    public static Token OK => new()
    {
        Code = string.Empty,
        Error = string.Empty
    };
}
