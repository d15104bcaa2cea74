using System.Security.Claims;

namespace DorvoZa.Identity.Models
{
    /// <summary>
    /// Result of an authentication operation.
    /// </summary>
    public sealed partial class AuthResult
    {
        /// <summary>
        /// Whether authentication was successful.
        /// </summary>
        public bool IsSuccess { get; init; }

        /// <summary>
        /// Error message if authentication failed.
        /// </summary>
        public string? ErrorMessage { get; init; }

        /// <summary>
        /// Error code if authentication failed.
        /// </summary>
        public string? ErrorCode { get; init; }

        /// <summary>
        /// Path to the license file if created.
        /// </summary>
        public string? LicenseFilePath { get; init; }

        /// <summary>
        /// Creates a successful result.
        /// </summary>
        public static AuthResult Success(string? licenseFilePath = null) => new()
        {
            IsSuccess = true,
            LicenseFilePath = licenseFilePath
        };

        /// <summary>
        /// Creates a failed result.
        /// </summary>
        public static AuthResult Failure(string error, string? errorCode = null) => new()
        {
            IsSuccess = false,
            ErrorMessage = error,
            ErrorCode = errorCode
        };
    }
}
