namespace DorvoZa.Identity.Contracts;

public enum StatusResultCode
{
    Success,
    InvalidRequest,
    BadRequest,
    InternalError
}

/// <summary>The outcome of AuthenticationApi.Authorize/AuthorizeRefresh.</summary>
public record AuthorizationResponse(bool Success, StatusResultCode Status, string? AccessToken, string? RefreshToken, int? ExpiresIn);
