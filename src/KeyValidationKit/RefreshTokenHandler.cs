using System.Net.Http.Headers;
using System.Security.Cryptography;
using Microsoft.IdentityModel.JsonWebTokens;

namespace KeyValidationKit;

/// <summary>
/// Sends every request to the validation server with the session's refresh token as bearer.
/// </summary>
internal sealed class RefreshTokenHandler : DelegatingHandler
{
    private readonly string? _refreshToken;

    public RefreshTokenHandler(RSA rsa, JsonWebTokenHandler jwtHandler, string? refreshToken)
        : base(new HttpClientHandler())
    {
        _refreshToken = refreshToken;
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        if (!string.IsNullOrEmpty(_refreshToken))
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", _refreshToken);
        return base.SendAsync(request, cancellationToken);
    }
}
