// Stand-in for HashiCorp Vault's KV version 2 secrets engine, the key vault KeyVaultService talks to at
// localhost:8200 (no Vault server can be had here). It serves the calls KeyVaultService makes:
// POST/PUT /v1/{mount}/data/{path} {"data": {...}} stores a new version, GET /v1/{mount}/data/{path}
// answers {"data": {"data": {...}, "metadata": {"version": n}}} with the newest version. Every call needs
// the X-Vault-Token of the setting Vault:Token (default "dev-vault-token", the broker's in appsettings.json),
// else 403; an unknown path is 404.
// Run: dotnet run --project stubs/Vault   (http://127.0.0.1:8200 unless --urls names another)
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

var builder = WebApplication.CreateSlimBuilder(args);
if (string.IsNullOrWhiteSpace(builder.Configuration[WebHostDefaults.ServerUrlsKey])) builder.WebHost.UseUrls("http://127.0.0.1:8200");
var app = builder.Build();
var token = app.Configuration["Vault:Token"] is { Length: > 0 } configured ? configured : "dev-vault-token";
var secrets = new ConcurrentDictionary<string, List<JsonNode>>(StringComparer.Ordinal);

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
    var versions = secrets.GetOrAdd($"{mount}/{path}", _ => []);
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
    if (!secrets.TryGetValue($"{mount}/{path}", out var versions))
        return Results.Json(new { errors = Array.Empty<string>() }, statusCode: 404);
    lock (versions)
        return Results.Json(new { data = new { data = versions[^1].DeepClone(), metadata = new { version = versions.Count } } });
});

app.Run();
