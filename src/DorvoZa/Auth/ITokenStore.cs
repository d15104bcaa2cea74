namespace DorvoZa.Auth;

/// <summary>
///     Where the Jira and Microsoft Graph tokens of the tool sessions are kept (the plugin's credential
///     store). Expiry times are ISO 8601 UTC strings.
/// </summary>
public interface ITokenStore
{
    Task<string?> ReadJiraAccessTokenAsync(CancellationToken ct = default);
    Task<string?> ReadJiraRefreshTokenAsync(CancellationToken ct = default);
    Task<string?> ReadJiraExpiresAtUtcAsync(CancellationToken ct = default);
    Task WriteJiraTokensAsync(string accessToken, string? refreshToken, string? expiresAtUtc, CancellationToken ct = default);
    Task WriteJiraCloudIdAsync(string cloudId, CancellationToken ct = default);

    Task<string?> ReadMicrosoftAccessTokenAsync(CancellationToken ct = default);
    Task<string?> ReadMicrosoftRefreshTokenAsync(CancellationToken ct = default);
    Task<string?> ReadMicrosoftExpiresAtUtcAsync(CancellationToken ct = default);
    Task WriteMicrosoftAccessTokenAsync(string accessToken, CancellationToken ct = default);
    Task WriteMicrosoftRefreshTokenAsync(string refreshToken, CancellationToken ct = default);
    Task WriteMicrosoftExpiresAtUtcAsync(string expiresAtUtc, CancellationToken ct = default);
}
