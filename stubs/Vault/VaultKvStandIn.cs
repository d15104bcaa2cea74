// Stand-in for HashiCorp Vault's KV version 2 secrets engine, the key vault KeyVaultService talks to at
// localhost:8200 (no Vault server can be had here). It serves the calls KeyVaultService makes:
// POST/PUT /v1/{mount}/data/{path} {"data": {...}} stores a new version, GET /v1/{mount}/data/{path}
// answers {"data": {"data": {...}, "metadata": {"version": n}}} with the newest version. Every call needs
// the X-Vault-Token it was started with (else 403); an unknown path is 404. It binds 127.0.0.1 only.
using System.Collections.Concurrent;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace DorvoZa.Stubs.Vault;

public sealed class VaultKvStandIn : IAsyncDisposable
{
    private readonly WebApplication _app;
    private readonly ConcurrentDictionary<string, List<JsonNode>> _secrets = new(StringComparer.Ordinal);

    private VaultKvStandIn(WebApplication app) => _app = app;

    /// <summary>Starts the stand-in on <paramref name="url"/> (http://127.0.0.1:port) with its one token.</summary>
    public static async Task<VaultKvStandIn> StartAsync(string url, string token)
    {
        if (new Uri(url).Host != "127.0.0.1")
            throw new ArgumentException("The vault stand-in binds 127.0.0.1 only.", nameof(url));
        var builder = WebApplication.CreateSlimBuilder();
        builder.WebHost.UseUrls(url);
        builder.Logging.ClearProviders();
        var app = builder.Build();
        var vault = new VaultKvStandIn(app);

        app.Use(async (ctx, next) =>
        {
            if (ctx.Request.Headers["X-Vault-Token"] != token)
            {
                ctx.Response.StatusCode = 403;
                await ctx.Response.WriteAsJsonAsync(new { errors = new[] { "permission denied" } });
                return;
            }
            await next();
        });

        async Task<IResult> Write(string mount, string path, HttpRequest request)
        {
            var body = await JsonNode.ParseAsync(request.Body);
            if (body?["data"] is not JsonObject data)
                return Results.Json(new { errors = new[] { "no data provided" } }, statusCode: 400);
            var versions = vault._secrets.GetOrAdd($"{mount}/{path}", _ => []);
            lock (versions)
            {
                versions.Add(data.DeepClone());
                return Results.Json(new { data = new { version = versions.Count } });
            }
        }

        app.MapPost("/v1/{mount}/data/{**path}", Write);
        app.MapPut("/v1/{mount}/data/{**path}", Write);
        app.MapGet("/v1/{mount}/data/{**path}", (string mount, string path) =>
        {
            if (!vault._secrets.TryGetValue($"{mount}/{path}", out var versions))
                return Results.Json(new { errors = Array.Empty<string>() }, statusCode: 404);
            lock (versions)
                return Results.Json(new { data = new { data = versions[^1].DeepClone(), metadata = new { version = versions.Count } } });
        });

        await app.StartAsync();
        return vault;
    }

    public async ValueTask DisposeAsync()
    {
        await _app.StopAsync();
        await _app.DisposeAsync();
    }
}
