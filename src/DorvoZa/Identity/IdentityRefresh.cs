using Duende.IdentityModel.Client;

namespace DorvoZa.Identity;

/// <summary>One refresh-token redemption: the rotated tokens, or an error.</summary>
internal sealed class TokenResult
{
    public bool IsError { get; init; }
    public string? Error { get; init; }
    public string? AccessToken { get; init; }
    public string? RefreshToken { get; init; }
    /// <summary>Unix time in milliseconds at which the access token expires.</summary>
    public long AccessTokenExpiration { get; init; }
}

internal static class IdentityRefresh
{
    /// <summary>
    /// Redeems a refresh token at the token endpoint as a public client (client id in the body).
    /// The expiry is counted from when the answer arrived. A remembered login redeems the same way;
    /// its scopes come from the caller.
    /// </summary>
    internal static async Task<TokenResult> RedeemRefreshTokenAsync(this HttpClient http, string tokenEndpoint,
        string? refreshToken, string client, string scope, bool remembered, CancellationToken cancel)
    {
        if (string.IsNullOrEmpty(refreshToken)) return new() { IsError = true, Error = "no refresh token" };
        var response = await http.RequestRefreshTokenAsync(new RefreshTokenRequest {
            Address = tokenEndpoint,
            ClientId = client,
            ClientCredentialStyle = ClientCredentialStyle.PostBody,
            RefreshToken = refreshToken,
            Scope = scope,
        }, cancel).ConfigureAwait(false);
        if (response.ErrorType == ResponseErrorType.Exception && response.Exception is { } failure)
            throw failure;
        if (response.IsError) return new() { IsError = true, Error = response.Error };
        return new() {
            AccessToken = response.AccessToken,
            RefreshToken = response.RefreshToken,
            AccessTokenExpiration = DateTimeOffset.UtcNow.AddSeconds(response.ExpiresIn).ToUnixTimeMilliseconds(),
        };
    }
}
