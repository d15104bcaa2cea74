using System;
using System.Net.Http.Headers;

namespace DorvoZa.Identity;

/// <summary>
/// ErrorMessage is the failure signal; read it before using the token fields.
/// </summary>
public class AuthLoginResult
{
    /// <summary>
    /// 登录不成功的原因
    /// </summary>
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// Bearer token，用于后端接口鉴权
    /// </summary>
    public string? AccessToken { get; set; }

    /// <summary>
    /// User ID token，用于验证用户身份；为了确保安全性，使用access token的claims中的user id来执行敏感操作。
    /// </summary>
    public string? IdentityToken { get; set; }

    /// <summary>
    /// token过期时间
    /// </summary>
    public DateTime ExpiresAt { get; set; }
}

/// <summary>
/// Value type with value equality; a default instance leaves Sub null despite its non-nullable
/// type.
/// </summary>
public record struct UserInfo
{
    public string Sub { get; set; }
    public string? Email { get; set; }
    public string? Phone { get; set; }
    public string? Name { get; set; }
    public string? Username { get; set; }
    public string? Picture { get; set; }
}
