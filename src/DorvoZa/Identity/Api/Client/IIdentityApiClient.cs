using DorvoZa.Identity.Api.Client.Models;

namespace DorvoZa.Identity.Api.Client
{
    /// <summary>Error codes the identity API answers a failed login with.</summary>
    public static class ErrorCodes
    {
        public const string UserNotFound = "USER_NOT_FOUND";
        public const string InvalidPassword = "INVALID_PASSWORD";
        public const string IdentityProviderMismatch = "IDENTITY_PROVIDER_MISMATCH";
    }
}

namespace DorvoZa.Identity.Api.Client.Interfaces
{
    /// <summary>The identity API as the desktop login window calls it.</summary>
    public interface IIdentityApiClient
    {
        Task<ApiLoginResponse> LoginAsync(string username, string password);
    }
}

namespace DorvoZa.Identity.Api.Client.Models
{
    /// <summary>Outcome of a username/password login: the user on success, else the error.</summary>
    public class ApiLoginResponse
    {
        public bool Success { get; set; }
        public ApiUser? User { get; set; }
        public ApiError? Error { get; set; }
    }

    public class ApiUser
    {
        public string Username { get; set; } = "";
    }

    /// <summary>A failed call: one of <see cref="ErrorCodes"/> and a message for the user.</summary>
    public class ApiError
    {
        public string Code { get; set; } = "";
        public string Message { get; set; } = "";
    }
}
