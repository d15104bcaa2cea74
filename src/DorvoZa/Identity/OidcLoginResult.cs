using System.Security.Claims;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;

namespace DorvoZa.Identity;

/// <summary>
/// OIDC 登录返回结果
/// </summary>
public class OidcLoginResult
{
    /// <summary>
    /// 是否为成功
    /// </summary>
    public required bool Successful { get; set; }
    
    /// <summary>
    /// 身份验证令牌 (IdToken)
    /// </summary>
    public string? IdentityToken { get; set; }
    
    /// <summary>
    /// 访问令牌 (AccessToken)
    /// </summary>
    public string? AccessToken { get; set; }
        
    /// <summary>
    /// 刷新令牌
    /// </summary>
    public string? RefreshToken { get; set; }
    
    /// <summary>
    /// 过期时间
    /// </summary>
    public long ExpiresIn { get; set; }

    /// <summary>
    /// 返回的主体信息
    /// </summary>
    public ClaimsPrincipal? User { get; set; }
    
    /// <summary>
    /// 错误信息
    /// </summary>
    public string? Error { get; set; }
    
    /// <summary>
    /// 错误描述
    /// </summary>
    public string? ErrorDescription { get; set; }
    
    /// <summary>
    /// 端口，用于 redirect_uri 匹配
    /// </summary>
    public int? Port { get; set; }

    /// <summary>
    /// 获取昵称 (Nickname)
    /// </summary>
    public string? UserNickName => User?.FindFirst(JwtClaimTypes.NickName)?.Value;
    
    /// <summary>
    /// 获取姓名 (Name)
    /// </summary>
    public string? UserName => User?.FindFirst(JwtClaimTypes.Name)?.Value;
    
    /// <summary>
    /// 获取用户标识 (sub)
    /// </summary>
    public string? UserId => User?.FindFirst("sub")?.Value;
        
    /// <summary>
    /// 获取邮箱 (Email)
    /// </summary>
    public string? UserEmail => User?.FindFirst(JwtClaimTypes.Email)?.Value;
}
