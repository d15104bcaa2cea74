/*
 * Issues signed JWTs from a minimal web host, using a shared KeyManager kept in a Keys folder
 * beside the app to publish its key document and sign login tokens.
 */
using DorvoZa.Identity;

var builder = WebApplication.CreateBuilder(args);

var keyDir = Path.Combine(AppContext.BaseDirectory, "Keys");
// The factory runs on first resolution, and every request after that shares the one key set.
builder.Services.AddSingleton(_ => KeyManager.GetOrCreate(keyDir));
builder.Services.AddTransient<PasswordHasherService>();

var app = builder.Build();

app.MapGet("/health", () => Results.Ok(new
{
    status = "ok",
    timeUtc = DateTimeOffset.UtcNow
}));

app.MapGet("/.well-known/jwks.json", (KeyManager keys, HttpRequest req) =>
{
    var baseUrl = $"{req.Scheme}://{req.Host}";
    var doc = keys.BuildOidcWellKnown(baseUrl);
    return Results.Json(doc);
});

app.MapPost("/api/Account/login-with-jwt", async (
    LoginDto dto,
    KeyManager keys,
    PasswordHasherService pwHasher) =>
{
    // Blank or whitespace-only credentials get a 400 before any token is made.
    if (dto is null ||
        string.IsNullOrWhiteSpace(dto.Username) ||
        string.IsNullOrWhiteSpace(dto.Password))
    {
        return Results.BadRequest(new { message = "Usuário e senha são obrigatórios." });
    }

    await Task.Delay(50);

    var claims = new Dictionary<string, object?>
    {
        ["name"] = dto.Username
    };

    // The username becomes both the subject and the name claim; a ten-minute lifetime is
    // requested.
    var jwt = keys.CreateJwt(
        subject: dto.Username,
        claims: claims,
        lifetime: TimeSpan.FromMinutes(10),
        audience: "dorvoza:app",
        issuer: "dalterio-server");

    return Results.Json(new
    {
        Token = jwt,
        UserName = dto.Username
    });
});

// Plain HTTP on all network interfaces, port 5085.
app.Run("http://0.0.0.0:5085");
