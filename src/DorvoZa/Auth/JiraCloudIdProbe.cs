/*
 * Looks up the Atlassian cloud id for an access token by synchronously calling the
 * accessible-resources endpoint and returning the first non-blank, trimmed "id" in the returned
 * array. It returns an empty string when nothing usable is found.
 */
using System.Net.Http;
using System.Text.Json;
using DorvoZa.Config;

namespace DorvoZa.Auth;

/// <summary>
///     Loads <c>cloudid</c> from Atlassian <c>accessible-resources</c> after token exchange.
/// </summary>
public static class JiraCloudIdProbe
{
    /// <summary>
    ///     Returns first resource <c>id</c>, or empty string if none / error.
    /// </summary>
    public static string Fetch(string accessToken)
    {
        try
        {
            using var req = new HttpRequestMessage(
                HttpMethod.Get,
                $"{(AppConfig.GetConfigValue("JiraApiBaseUrl") ?? "https://api.atlassian.com").TrimEnd('/')}/oauth/token/accessible-resources");
            req.Headers.TryAddWithoutValidation("Authorization", $"Bearer {accessToken}");

            using var http = new HttpClient();
            using var resp = http.Send(req);
            // The body is read before the status check, so a non-2xx reply still throws below.
            var body = resp.Content.ReadAsStringAsync().GetAwaiter().GetResult();
            _ = resp.EnsureSuccessStatusCode();

            using var doc = JsonDocument.Parse(body);
            if (doc.RootElement.ValueKind != JsonValueKind.Array)
            {
                return string.Empty;
            }

            // Example: for [{"id":"  "},{"id":" abc "}], the blank first entry is skipped and
            // "abc" is returned.
            foreach (var el in doc.RootElement.EnumerateArray())
            {
                if (el.TryGetProperty("id", out var idEl))
                {
                    var id = idEl.GetString();
                    if (!string.IsNullOrWhiteSpace(id))
                    {
                        return id.Trim();
                    }
                }
            }
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or InvalidOperationException or
                                       TaskCanceledException or TimeoutException or IOException)
        {
            // Only the listed failure types end here and fall through to the empty result. These
            // include a non-2xx status and a non-string "id". Any other exception propagates to
            // the caller.
            _ = ex;
        }

        return string.Empty;
    }
}
