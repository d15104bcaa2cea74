namespace DorvoZa.Identity.Abstractions;

/// <summary>The DorvoZa Identity API sign-in calls, as <see cref="AuthenticationService"/> implements them.</summary>
public interface IDorvoZaAuthenticationService
{
    Task<LoginResult> LoginAsync(string email, string password);
    Task<SendCodeResult> SendVerificationCodeAsync(string email, string purpose);
    Task<LoginResult> LoginWithEmailCodeAsync(string email, string code);
    Task<OidcStartResult> StartOidcLoginAsync();
    Task<LoginResult> CompleteOidcLoginAsync(string authorizationCode);
    Task<IdentityStatus> GetStatusAsync();
}

/// <summary>A signed-in DorvoZa user: the JWT the server issued and who it belongs to.</summary>
public sealed record LoginResult(string Token, string Email, string DisplayName, string Role);

/// <summary>A verification code was sent: the server's message and how long the code stays valid.</summary>
public sealed record SendCodeResult(string Message, int ExpiresInSeconds);

/// <summary>An OIDC sign-in: where the browser went, the redirect it comes back to, and the outcome.</summary>
public sealed record OidcStartResult(string AuthorizeUrl, string RedirectUri, Task<LoginResult> Completion);

/// <summary>Whether the Identity API reports itself healthy.</summary>
public sealed record IdentityStatus(bool IsHealthy);

/// <summary>The body of GET /api/status.</summary>
public sealed class IdentityStatusDto
{
    public bool IsHealthy { get; set; }
}
