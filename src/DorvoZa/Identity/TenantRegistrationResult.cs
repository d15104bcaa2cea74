using System;

namespace DorvoZa.Identity
{
    /// <summary>
    /// 租户注册结果。
    /// </summary>
    public sealed class TenantRegistrationResult
    {
        /// <summary>
        /// 是否注册成功。
        /// </summary>
        public bool Success { get; init; }

        /// <summary>
        /// 租户ID。
        /// </summary>
        public string? TenantId { get; init; }

        /// <summary>
        /// 访问令牌。
        /// </summary>
        public string? AccessToken { get; init; }

        /// <summary>
        /// 刷新令牌。
        /// </summary>
        public string? RefreshToken { get; init; }

        /// <summary>
        /// 令牌过期时间。
        /// </summary>
        public DateTimeOffset? ExpiresAt { get; init; }

        /// <summary>
        /// 错误消息。
        /// </summary>
        public string? ErrorMessage { get; init; }
    }
}
