/*
 * Serves the verifier's JSON Web Key Set at GET /jwks.json with camelCase names and null members
 * left out, marked publicly cacheable for 300 seconds (five minutes). The /callback
 * GetSigningPublicKeys message returns the same keys serialized differently.
 */
using System.Text.Json;

namespace DorvoZa.Identity.Security;

public static class JwksServer
{
    public static void Map(WebApplication app)
    {
        app.MapGet("/jwks.json", async ctx =>
        {
            var verifier = ctx.RequestServices.GetRequiredService<TokenVerifier>();
            var jwks = await verifier.GetJwksAsync();
            var json = JsonSerializer.Serialize(jwks, new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase, DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull });
            ctx.Response.ContentType = "application/json; charset=utf-8";
            ctx.Response.Headers["Cache-Control"] = "public,max-age=300";
            await ctx.Response.WriteAsync(json);
        });
    }
}
