namespace DorvoZa.Identity.Models
{
    /// <summary>
    /// Token and report-address results of the compliance report client.
    /// </summary>
    public sealed partial class AuthResult
    {
        public string? AccessToken { get; init; }
        public string? RefreshToken { get; init; }
        public TimeSpan? ExpiresIn { get; init; }
        public string? DeviceId { get; init; }
        public bool IsFirstActivation { get; init; }
        public string? ReportDailyRunTopSparkleUrl { get; init; }
        public string? ReportUserWeeklySparkleUrl { get; init; }

        /// <summary>
        /// Creates a successful token result.
        /// </summary>
        public static AuthResult Ok(string accessToken, string? refreshToken = null, TimeSpan? expiresIn = null,
            string? deviceId = null, bool isFirstActivation = false) => new()
        {
            IsSuccess = true,
            AccessToken = accessToken,
            RefreshToken = refreshToken,
            ExpiresIn = expiresIn,
            DeviceId = deviceId,
            IsFirstActivation = isFirstActivation
        };

        /// <summary>
        /// Creates a successful result carrying the two report addresses.
        /// </summary>
        public static AuthResult Monthly(string ReportDailyRunTopSparkleUrl, string ReportUserWeeklySparkleUrl) => new()
        {
            IsSuccess = true,
            ReportDailyRunTopSparkleUrl = ReportDailyRunTopSparkleUrl,
            ReportUserWeeklySparkleUrl = ReportUserWeeklySparkleUrl
        };
    }
}
