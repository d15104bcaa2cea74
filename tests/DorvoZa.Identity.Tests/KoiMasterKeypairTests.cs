using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Channels;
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
    readonly HttpListener _backend = new();
    public Channel<(string? Authorization, JsonElement Body)> Ingested { get; } = Channel.CreateUnbounded<(string?, JsonElement)>();

    public async Task InitializeAsync()
    {
        _vault = Paths.Start(Paths.Dll("stubs/Vault", "Vault.dll"), "", new Dictionary<string, string>());
        using (var http = new HttpClient())
            await Paths.WaitUntil(async () => (await http.GetAsync("http://127.0.0.1:8200/v1/")).StatusCode == HttpStatusCode.Forbidden, _vault, "vault");
        var backendUrl = $"http://127.0.0.1:{Paths.FreePort()}";
        _backend.Prefixes.Add(backendUrl + "/api/ingest/");
        _backend.Start();
        _ = Task.Run(async () =>
        {
            while (_backend.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _backend.GetContextAsync(); } catch { return; }
                var body = JsonDocument.Parse(await new StreamReader(ctx.Request.InputStream).ReadToEndAsync()).RootElement.Clone();
                ctx.Response.StatusCode = 202;
                ctx.Response.Close();
                await Ingested.Writer.WriteAsync((ctx.Request.Headers["Authorization"], body));
            }
        });

        await Provider.InitializeAsync();
        Environment.SetEnvironmentVariable("BackendUrl", backendUrl);
        try { Broker = await Broker.StartAsync(Provider); }
        finally { Environment.SetEnvironmentVariable("BackendUrl", null); }
    }

    public async Task DisposeAsync()
    {
        if (Broker is not null) await Broker.DisposeAsync();
        await Provider.DisposeAsync();
        _backend.Close();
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
    public async Task Generate_returns_a_curve25519_public_key()
    {
        var (http, _) = await ClientAsync();
        using (http)
            Assert.Equal(32, (await GenerateAsync(http)).Length);
    }

    [Fact]
    public async Task Mix_opens_the_box_with_the_stored_key_and_forwards_the_deltas_with_the_callers_token()
    {
        var (http, token) = await ClientAsync();
        using var _ = http;
        var publicKey = await GenerateAsync(http);

        Assert.Equal(HttpStatusCode.OK, (await http.PostAsJsonAsync("api/KoiMaster/mix", Sealed(publicKey))).StatusCode);

        var (authorization, body) = await koi.Ingested.Reader.ReadAsync(new CancellationTokenSource(TimeSpan.FromSeconds(10)).Token);
        Assert.Equal($"Bearer {token}", authorization);
        Assert.Equal(0.4, body.GetProperty("egrDelta").GetDouble());
        Assert.Equal(-1.2, body.GetProperty("mafDelta").GetDouble());
        Assert.Equal(3.5, body.GetProperty("stftValue").GetDouble());
    }

    [Fact]
    public async Task Mix_fails_for_a_box_not_sealed_for_the_newest_key_and_forwards_nothing()
    {
        var (http, _) = await ClientAsync();
        using var _h = http;
        var oldKey = await GenerateAsync(http);
        await GenerateAsync(http);   // the vault keeps the newest private key

        Assert.Equal(HttpStatusCode.InternalServerError, (await http.PostAsJsonAsync("api/KoiMaster/mix", Sealed(oldKey))).StatusCode);
        Assert.False(koi.Ingested.Reader.TryRead(out _));
    }

    [Fact]
    public async Task Keypair_routes_need_a_bearer_token()
    {
        using var http = new HttpClient { BaseAddress = new Uri(Broker.BaseUrl) };
        Assert.Equal(HttpStatusCode.Unauthorized, (await http.PostAsync("api/KoiMaster/generate", null)).StatusCode);
        Assert.Equal(HttpStatusCode.Unauthorized, (await http.PostAsJsonAsync("api/KoiMaster/mix", new { })).StatusCode);
    }
}
