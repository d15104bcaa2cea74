using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using Sodium;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The broker with the Koi keypair API's outside services on this machine: the Vault stand-in (stubs/Vault, started
/// as the README says) at 127.0.0.1:8200 (the address KeyVaultService names; token from appsettings.json) and a
/// backend that records what reaches its /api/ingest (BackendUrl).
/// </summary>
public sealed class KoiFixture : IAsyncLifetime
{
    public ProviderFixture Provider { get; } = new();
    internal Broker Broker { get; private set; } = null!;
    Process? _vault;
    internal int BackendStatus { get; set; } = 202;
    internal LocalHttpServer Backend { get; }

    public KoiFixture() => Backend = new((ctx, _) => LocalHttpServer.Reply(ctx, BackendStatus));

    public async Task InitializeAsync()
    {
        _vault = Paths.Start(Paths.Dll("stubs/Vault", "Vault.dll"), "", new Dictionary<string, string>());
        using (var http = new HttpClient())
            await Paths.WaitUntil(async () => (await http.GetAsync("http://127.0.0.1:8200/v1/")).StatusCode == HttpStatusCode.Forbidden, _vault, "vault");

        await Provider.InitializeAsync();
        Environment.SetEnvironmentVariable("BackendUrl", Backend.Url.TrimEnd('/'));
        try { Broker = await Broker.StartAsync(Provider); }
        finally { Environment.SetEnvironmentVariable("BackendUrl", null); }
    }

    public async Task DisposeAsync()
    {
        if (Broker is not null) await Broker.DisposeAsync();
        await Provider.DisposeAsync();
        Backend.Dispose();
        _vault?.Kill(true);
    }
}

/// <summary>The Koi master keypair API (src/DorvoZa/Identity/Controllers/KoiMasterController.cs) through the running broker.</summary>
[Collection("broker")]
public class KoiMasterKeypairTests(KoiFixture koi) : IClassFixture<KoiFixture>
{
    async Task<(HttpClient Http, string Token)> ClientAsync()
    {
        var token = await ProviderTokens.GetAsync(koi.Provider.Authority, "openid");
        var http = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) };
        http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
        return (http, token);
    }

    static async Task<byte[]> GenerateAsync(HttpClient http)
    {
        var response = await http.PostAsync("api/KoiMaster/generate", null);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        var json = JsonDocument.Parse(await response.Content.ReadAsStringAsync()).RootElement;
        return Convert.FromBase64String(json.GetProperty("publicKey").GetString()!);
    }

    /// <summary>A mix request sealed by a new sender key pair for <paramref name="recipient"/>.</summary>
    static object Sealed(byte[] recipient, string message = "egr=0.4;maf=-1.2")
    {
        var sender = PublicKeyBox.GenerateKeyPair();
        var nonce = PublicKeyBox.GenerateNonce();
        var box = PublicKeyBox.Create(Encoding.UTF8.GetBytes(message), nonce, sender.PrivateKey, recipient);
        return new
        {
            encryptedData = Convert.ToBase64String(box),
            nonce = Convert.ToBase64String(nonce),
            publicKey = Convert.ToBase64String(sender.PublicKey),
            egrDelta = 0.4, mafDelta = -1.2, stftValue = 3.5,
        };
    }

    [Fact]
    public async Task Mix_opens_the_box_with_the_stored_key_and_forwards_the_deltas_with_the_callers_token()
    {
        var (http, token) = await ClientAsync();
        using var _ = http;
        var publicKey = await GenerateAsync(http);

        Assert.Equal(HttpStatusCode.OK, (await http.PostAsJsonAsync("api/KoiMaster/mix", Sealed(publicKey))).StatusCode);

        var (path, headers, json) = koi.Backend.Requests.Last();
        var body = JsonDocument.Parse(json).RootElement;
        Assert.Equal(("/api/ingest", $"Bearer {token}"), (path, headers["Authorization"]));
        Assert.Equal(0.4, body.GetProperty("egrDelta").GetDouble());
        Assert.Equal(-1.2, body.GetProperty("mafDelta").GetDouble());
        Assert.Equal(3.5, body.GetProperty("stftValue").GetDouble());

        // A backend that refuses the deltas is not answered as a success.
        koi.BackendStatus = 503;
        try { Assert.Equal(HttpStatusCode.InternalServerError, (await http.PostAsJsonAsync("api/KoiMaster/mix", Sealed(publicKey))).StatusCode); }
        finally { koi.BackendStatus = 202; }
    }

    [Fact]
    public async Task Mix_fails_for_a_box_not_sealed_for_the_newest_key_and_forwards_nothing()
    {
        var (http, _) = await ClientAsync();
        using var _h = http;
        var forwarded = koi.Backend.Requests.Count;
        var oldKey = await GenerateAsync(http);
        await GenerateAsync(http);   // the vault keeps the newest private key

        Assert.Equal(HttpStatusCode.InternalServerError, (await http.PostAsJsonAsync("api/KoiMaster/mix", Sealed(oldKey))).StatusCode);
        Assert.Equal(forwarded, koi.Backend.Requests.Count);
    }

    [Fact]
    public async Task Keypair_routes_need_a_bearer_token()
    {
        using var http = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) };
        Assert.Equal(HttpStatusCode.Unauthorized, (await http.PostAsync("api/KoiMaster/generate", null)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await http.PostAsJsonAsync("api/KoiMaster/mix", new { })).StatusCode);
    }
}
