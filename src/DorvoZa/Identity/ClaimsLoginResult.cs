using System.Security.Claims;

namespace DorvoZa.Identity
{
    /// <summary>
    /// 登录结果。
    /// </summary>
    public sealed class ClaimsLoginResult
    {
        /// <summary>
        /// 是否登录成功。
        /// </summary>
        public bool Success { get; init; }

        /// <summary>
        /// 访问令牌 (JWT)。
        /// </summary>
        public string? AccessToken { get; init; }

        /// <summary>
        /// 刷新令牌。
        /// </summary>
        public string? RefreshToken { get; init; }

        /// <summary>
        /// 令牌过期时间。
        /// </summary>
        public long? ExpiresIn { get; init; }

        /// <summary>
        /// 用户声明 (从令牌中解析)。
        /// </summary>
        public ClaimsPrincipal? User { get; init; }

        /// <summary>
        /// 错误消息。
        /// </summary>
        public string? ErrorMessage { get; init; }
    }
}
