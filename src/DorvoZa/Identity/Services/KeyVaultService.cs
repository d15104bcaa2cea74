/*
 * Saves and loads a user's private key as base64 text in an HTTP key store, one entry per user id
 * under a fixed local path. Both calls send the configured token in a header, and a key written by
 * StorePrivateKeyAsync is read back as the same bytes by FetchPrivateKeyAsync.
 */
using System.Text.Json;
using DorvoZa.Identity.Services;

namespace DorvoZa.Identity.Services;

public class KeyVaultService : IKeyVaultService
{
    private readonly HttpClient _http;
    private readonly string _token;

    public KeyVaultService(IHttpClientFactory factory, IConfiguration config)
    {
        _http = factory.CreateClient("KeyVault");
        // The null-forgiving operator means a missing setting is not caught here.
        _token = config["Vault:Token"]!;
    }

    public async Task StorePrivateKeyAsync(
        string userId, byte[] privateKey, CancellationToken cancellationToken = default)
    {
        var url = $"http://localhost:8200/v1/koi-master-keypair/data/{userId}";

        // The key sits inside an inner data object, which is why the fetch reads
        // data.data.privateKey.
        var body = new
        {
            data = new
            {
                privateKey = Convert.ToBase64String(privateKey)
            }
        };

        var request = new HttpRequestMessage(HttpMethod.Post, url);
        request.Headers.Add("X-Vault-Token", _token);
        request.Content = JsonContent.Create(body);

        var response = await _http.SendAsync(request, cancellationToken);
        // Any non-success status throws HttpRequestException, so a failed store reaches callers as
        // an exception.
        response.EnsureSuccessStatusCode();
    }

    public async Task<byte[]> FetchPrivateKeyAsync(
        string userId, CancellationToken cancellationToken = default)
    {
        var url = $"http://localhost:8200/v1/koi-master-keypair/data/{userId}";

        var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Add("X-Vault-Token", _token);

        var response = await _http.SendAsync(request, cancellationToken);
        response.EnsureSuccessStatusCode();

        var json = await response.Content.ReadAsStringAsync(cancellationToken);
        var doc = JsonDocument.Parse(json);
        // GetProperty throws if any level is absent, so a response without a stored key fails here
        // instead of yielding empty bytes.
        var base64 = doc.RootElement
            .GetProperty("data")
            .GetProperty("data")
            .GetProperty("privateKey")
            .GetString()!;

        return Convert.FromBase64String(base64);
    }
}
