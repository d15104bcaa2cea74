/*
 * Decides whether a request's decoded JWT claims meet the claim conditions configured per app path
 * in an _apps.json file. On first evaluation the file is located and read into a list of
 * path-plus-conditions entries, kept in a static cache shared by every instance and never
 * reloaded. Each evaluation picks the entry whose path is the longest prefix of the request path
 * and checks every condition by exact string equality. LoadClaimsFromJwt, used by the middleware,
 * flattens a token payload into the string dictionary that evaluation expects, without checking
 * the signature.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Core;

/// <summary>
/// Evaluates whether JWT claims satisfy per-app ClaimRequirements defined in _apps.json.
/// Reads requirements once at first access and caches them.
/// </summary>
public class JwtClaimRequirementService : IJwtClaimRequirementService
{
    /// <summary>
    /// Holds one entry under the key "_all"; because it is static, requirements are read once per
    /// process and file changes need a restart.
    /// </summary>
    private static readonly ConcurrentDictionary<string, List<JwtClaimRequirement>> _cache = new();

    /// <summary>
    /// Evaluates the given claims against the requirements configured for the
    /// application handling the request path. Returns success if no requirements
    /// apply or all requirements are satisfied.
    /// </summary>
    public JwtClaimEvaluationResult Evaluate(string requestPath, Dictionary<string, string> jwtClaims)
    {
        // If the file is missing or unreadable, an empty list is cached, so every later request
        // succeeds without a retry of the load; under concurrent first calls ConcurrentDictionary
        // may run the loader more than once but keeps one result.
        var requirements = _cache.GetOrAdd(
            "_all",
            _ => LoadRequirements() ?? new List<JwtClaimRequirement>());

        if (requirements.Count == 0)
            return new JwtClaimEvaluationResult { Success = true };

        // A path with no matching entry, or an entry without conditions, imposes no requirement
        // and succeeds.
        var appRequirement = FindRequirementForPath(requestPath, requirements);
        if (appRequirement == null || appRequirement.Conditions.Count == 0)
            return new JwtClaimEvaluationResult { Success = true };

        var errors = new List<string>();
        var met = new List<JwtClaimRequirementCondition>();

        // Every condition is checked rather than stopping at the first failure, so Errors lists
        // all mismatches and missing claims together.
        foreach (var condition in appRequirement.Conditions)
        {
            if (jwtClaims.TryGetValue(condition.ClaimType, out var actualValue))
            {
                // Comparison is ordinal and case-sensitive; a claim of "True" fails a
                // RequiredValue of "true" unless it was normalised during decoding, as is_admin
                // is.
                if (actualValue == condition.RequiredValue)
                {
                    met.Add(condition);
                }
                else
                {
                    errors.Add(
                        $"'{condition.ClaimType}' expected '{condition.RequiredValue}' but got '{actualValue}'");
                }
            }
            else
            {
                errors.Add(
                    $"'{condition.ClaimType}' is missing but required (needs '{condition.RequiredValue}')");
            }
        }

        return new JwtClaimEvaluationResult
        {
            Success = errors.Count == 0,
            Errors = errors,
            RequiredClaims = met
        };
    }

    /// <summary>
    /// Returns null when no usable file is found or any exception occurs, including malformed JSON.
    /// </summary>
    private static List<JwtClaimRequirement>? LoadRequirements()
    {
        try
        {
            var baseDirs = new[]
            {
                Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? "", "apps"),
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "apps"),
                Path.Combine(Directory.GetCurrentDirectory(), "apps")
            };

            // Directories are tried in order: next to the executing assembly, the app base
            // directory, then the working directory, each with an "apps" subfolder that must
            // exist.
            foreach (var baseDir in baseDirs)
            {
                if (!Directory.Exists(baseDir))
                    continue;

                var searchPath = baseDir;
                var testAppsJson = Path.Combine(searchPath, "_apps.json");
                if (!File.Exists(testAppsJson))
                {
                    // Falls back to the parent of the "apps" folder, so a file at either
                    // apps/_apps.json or beside the apps folder is accepted.
                    searchPath = Path.Combine(baseDir, "..");
                    testAppsJson = Path.Combine(searchPath, "_apps.json");
                    if (!File.Exists(testAppsJson))
                        continue;
                }

                var json = File.ReadAllText(testAppsJson);
                var apps = JsonSerializer.Deserialize<AppManifest[]>(json, new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true,
                    ReadCommentHandling = JsonCommentHandling.Skip,
                    AllowTrailingCommas = true
                });

                // A file whose array is null or empty is skipped and the next directory is tried;
                // the first file with at least one entry wins even if no entry has requirements.
                if (apps == null || apps.Length == 0)
                    continue;

                var requirements = new List<JwtClaimRequirement>();
                foreach (var app in apps)
                {
                    if (app.ClaimRequirements != null && app.ClaimRequirements.Count > 0)
                    {
                        requirements.Add(new JwtClaimRequirement
                        {
                            Path = app.Path,
                            Conditions = app.ClaimRequirements.ToList()
                        });
                    }
                }

                // Entries without ClaimRequirements are left out; an entry with conditions but no
                // Path is kept yet never matched by FindRequirementForPath.
                return requirements;
            }

            return null;
        }
        catch
        {
            return null;
        }
    }

    private static JwtClaimRequirement? FindRequirementForPath(
        string requestPath,
        List<JwtClaimRequirement> requirements)
    {
        // Longest matching path wins: for "/mcp/bbsdk/mcp", both "/mcp" (4 chars) and "/mcp/bbsdk"
        // (10 chars) match case-insensitively and "/mcp/bbsdk" is chosen. The match is a plain
        // string prefix, so a Path of "/mcp/bb" also covers "/mcp/bbsdk".
        return requirements
            .Where(r => !string.IsNullOrEmpty(r.Path))
            .Where(r => requestPath.StartsWith(r.Path, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(r => r.Path?.Length ?? 0)
            .FirstOrDefault();
    }

    /// <summary>
    /// Loads JWT claims from the WeldaNex JWT token payload without signature validation.
    /// Returns null for non-JWT tokens or parse failures.
    /// </summary>
    public static Dictionary<string, string>? LoadClaimsFromJwt(string jwt)
    {
        try
        {
            // Exactly two dots means three segments; the payload is the middle one.
            if (jwt.Count(c => c == '.') != 2)
                return null;

            var parts = jwt.Split('.');
            var payloadJson = Base64UrlDecode(parts[1]);
            if (payloadJson == null)
                return null;

            // Only the listed claim names are copied; any other payload property is ignored by
            // evaluation.
            var root = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(payloadJson);
            if (root == null)
                return null;

            // For the claims read with GetString, a number or boolean value throws, and the catch
            // then discards the whole token; only id and is_admin accept any kind through
            // ClaimToString, and is_admin is lower-cased so JSON true or a string "TRUE" both
            // become "true".
            var claims = new Dictionary<string, string>();

            // OIDC Core 1.0 Section 5.1 — top-level identity properties
            if (root.TryGetValue("iss", out var issValue))
                claims["iss"] = issValue.GetString() ?? "";
            if (root.TryGetValue("sub", out var subValue))
                claims["sub"] = subValue.GetString() ?? "";
            if (root.TryGetValue("id", out var idValue))
                claims["id"] = ClaimToString(idValue);
            if (root.TryGetValue("email", out var emailValue))
                claims["email"] = emailValue.GetString() ?? "";
            if (root.TryGetValue("name", out var nameValue))
                claims["name"] = nameValue.GetString() ?? "";
            if (root.TryGetValue("given_name", out var fnValue))
                claims["given_name"] = fnValue.GetString() ?? "";
            if (root.TryGetValue("family_name", out var lnValue))
                claims["family_name"] = lnValue.GetString() ?? "";
            if (root.TryGetValue("role", out var roleValue))
                claims["role"] = roleValue.GetString() ?? "";

            // WeldaNex-specific extension claims
            if (root.TryGetValue("is_admin", out var adminValue))
                claims["is_admin"] = ClaimToString(adminValue).ToLowerInvariant();
            if (root.TryGetValue("instance_ref", out var iidValue))
                claims["instance_ref"] = iidValue.GetString() ?? "";
            if (root.TryGetValue("account_ref", out var gcValue))
                claims["account_ref"] = gcValue.GetString() ?? "";

            // A payload with none of the recognised claims yields null rather than an empty
            // dictionary.
            return claims.Count > 0 ? claims : null;
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Non-string values use their JSON text, so an id of 42 becomes "42" and an array stays as its
    /// raw JSON.
    /// </summary>
    private static string ClaimToString(JsonElement value) => value.ValueKind switch
    {
        JsonValueKind.String => value.GetString() ?? "",
        JsonValueKind.True => "true",
        JsonValueKind.False => "false",
        JsonValueKind.Null => "",
        _ => value.GetRawText()
    };

    private static string? Base64UrlDecode(string input)
    {
        input = input.Replace('-', '+').Replace('_', '/');
        // Restores the padding Base64Url omits: a 10-character segment gives 4 - 2 = 2 and gets
        // "=="; a length divisible by four gives 4 and gets none; a length leaving remainder 1
        // gets "===" and then fails to decode, returning null.
        var padding = 4 - input.Length % 4;
        if (padding is < 4 and > 0)
            input += new string('=', padding);

        try
        {
            var bytes = Convert.FromBase64String(input);
            return System.Text.Encoding.UTF8.GetString(bytes);
        }
        catch
        {
            return null;
        }
    }

    // Minimal JSON types for deserializing _apps.json entries
    private class AppManifest
    {
        public string? Name { get; set; }
        public string? Path { get; set; }
        /// <summary>
        /// Deserialised case-insensitively, so "claimRequirements" or "ClaimRequirements" in the
        /// file both bind; Name is read but not used by the loader.
        /// </summary>
        public List<JwtClaimRequirementCondition>? ClaimRequirements { get; set; }
    }
}
