using System.Security.Claims;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Core.Security;

/// <summary>
/// JWT 驗證結果
/// </summary>
public class JwtValidationResult
{
    /// <summary>
    /// 驗證是否成功
    /// </summary>
    public bool IsValid { get; set; }

    /// <summary>
    /// 完整的 ClaimsPrincipal（可用於 HttpContext.User）
    /// 包含所有 RFC 規範的 claims 和自訂 claims
    /// </summary>
    public ClaimsPrincipal? ClaimsPrincipal { get; set; }

    /// <summary>
    /// 驗證過的 JWT Token
    /// </summary>
    public SecurityToken? SecurityToken { get; set; }

    /// <summary>
    /// 錯誤訊息（驗證失敗時）
    /// </summary>
    public string? ErrorMessage { get; set; }

    /// <summary>
    /// 建立驗證成功的結果
    /// </summary>
    public static JwtValidationResult Success(ClaimsPrincipal principal, SecurityToken token)
    {
        // The principal and token are set only on success; on failure both stay null.
        return new JwtValidationResult
        {
            IsValid = true,
            ClaimsPrincipal = principal,
            SecurityToken = token
        };
    }

    /// <summary>
    /// 建立驗證失敗的結果
    /// </summary>
    public static JwtValidationResult Failure(string errorMessage)
    {
        // Only the message is set here; callers must check IsValid before reading ClaimsPrincipal
        // or SecurityToken, which stay null.
        return new JwtValidationResult
        {
            IsValid = false,
            ErrorMessage = errorMessage
        };
    }

}
