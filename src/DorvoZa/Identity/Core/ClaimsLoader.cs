using System.Text.Json;
using System.Text;

namespace DorvoZa.Identity.Core;

/// <summary>
/// Loads JWT claims from the Authorization header into HttpContext.Items.
/// Parses the WeldaNex JWT payload and stores each claim for downstream access.
/// </summary>
public static class ClaimsLoader
{
    /// <summary>
    /// Loads claims from the Authorization header JWT into HttpContext.Items.
    /// Expected JWT format: header.payload.signature
    /// </summary>
    public static void LoadClaimsFromJwt(HttpContext context)
    {
        var authHeader = context.Request.Headers.Authorization.ToString();
        // The prefix match is case-sensitive, so "bearer x.y.z" loads no claims; the token is
        // whatever follows the seven-character prefix.
        if (string.IsNullOrEmpty(authHeader) || !authHeader.StartsWith("Bearer "))
            return;

        var jwt = authHeader.Substring(7).Trim();
        // Exactly two dots (header.payload.signature) are required; anything else leaves Items
        // untouched.
        if (jwt.Count(c => c == '.') != 2)
            return;

        try
        {
            var parts = jwt.Split('.');
            var payloadJson = Base64UrlDecode(parts[1]);
            if (payloadJson == null)
                return;

            using var doc = JsonDocument.Parse(payloadJson);
            var root = doc.RootElement;

            foreach (var claim in root.EnumerateObject())
            {
                // Clone keeps each value usable after the JsonDocument is disposed; a repeated
                // property name overwrites the earlier value.
                context.Items[$"claim:{claim.Name}"] = claim.Value.Clone();
            }
        }
        catch
        {
            // Invalid JWT format, silently ignore
        }
    }

    /// <summary>
    /// Gets a claim value from HttpContext.Items.
    /// </summary>
    public static T? GetClaim<T>(HttpContext context, string claimName)
    {
        // Stored values are JsonElement, so any other T returns default even when the claim
        // exists.
        return context.Items.TryGetValue($"claim:{claimName}", out var value) && value is T typed
            ? typed
            : default;
    }

    /// <summary>
    /// Requires a specific claim type to be present in the JWT.
    /// Throws InvalidOperationException if the claim is missing.
    /// </summary>
    public static T RequireClaim<T>(HttpContext context, string claimName)
    {
        if (!context.Items.TryGetValue($"claim:{claimName}", out var value))
            throw new InvalidOperationException($"JWT claim '{claimName}' is required but was not found");
        return (T?)value! ?? throw new InvalidOperationException($"JWT claim '{claimName}' was null");
    }

    private static string? Base64UrlDecode(string input)
    {
        input = input.Replace('-', '+').Replace('_', '/');
        // Restores stripped padding: length 10 gets "==" and length 8 gets none; length 9 gets
        // "===", fails to decode and gives null.
        var padding = 4 - input.Length % 4;
        if (padding is < 4 and > 0)
            input += new string('=', padding);

        try
        {
            var bytes = Convert.FromBase64String(input);
            return Encoding.UTF8.GetString(bytes);
        }
        catch
        {
            return null;
        }
    }
}
