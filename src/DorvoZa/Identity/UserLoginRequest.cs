/*
 * Carries the login fields the front end posts to the API; any field left out arrives as null.
 */
namespace DorvoZa.Identity;

/// <summary>
/// 前端发送到 API 的登录请求。
/// </summary>
public class UserLoginRequest
{
    public string? UserName { get; set; }
    public string? Password { get; set; }
    public string? GrantType { get; set; }
    public string? ClientId { get; set; }
    public string? ClientSecret { get; set; }
}
