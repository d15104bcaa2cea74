using Duende.IdentityModel.Client;

namespace DorvoZa.Identity;

/// <summary>
/// Makes token clients for an issuer over one HttpClient. The issuer's discovery document gives the
/// token endpoint; requests go as the client id asked for, else as this guest client's own.
/// </summary>
public class GuestClient
{
    private readonly HttpClient _http;
    private readonly string _clientId;

    public GuestClient(HttpClient http, string clientId)
    {
        _http = http;
        _clientId = clientId;
    }

    public async Task<GuestTokenClient> CreateClientAsync(string issuer, string? clientId, string? tenantId)
    {
        var discovery = await _http.GetDiscoveryDocumentAsync(issuer);
        if (discovery.IsError)
            throw new InvalidOperationException($"Discovery of {issuer} failed: {discovery.Error}");

        return new GuestTokenClient(_http, discovery.TokenEndpoint!, clientId ?? _clientId);
    }
}

/// <summary>
/// Token requests to one token endpoint as one client.
/// </summary>
public sealed class GuestTokenClient
{
    private readonly HttpClient _http;
    private readonly string _tokenEndpoint;
    private readonly string _clientId;

    internal GuestTokenClient(HttpClient http, string tokenEndpoint, string clientId)
    {
        _http = http;
        _tokenEndpoint = tokenEndpoint;
        _clientId = clientId;
    }

    public Task<TokenResponse> RequestRefreshTokenAsync(string refreshToken, Parameters? parameters) =>
        _http.RequestRefreshTokenAsync(new RefreshTokenRequest
        {
            Address = _tokenEndpoint,
            ClientId = _clientId,
            RefreshToken = refreshToken,
            Parameters = parameters ?? new Parameters(),
        });
}
