/*
 * Posts caller-supplied form fields to the device version endpoint with the device name header and
 * turns the JSON reply into a dictionary of seven fixed keys: app_version and six report URL
 * entries. Any exception, from the network, invalid JSON or a non-string property, makes the call
 * return null; a successful parse always yields all seven keys.
 */
using System.Text.Json;
using DorvoZa.Identity.Models;
using System.Net.Http;
using System.Collections.Generic;

/// <summary>
/// Requests the report file names and version from the device version endpoint.
/// </summary>
public class ReportFileNamesVersion
{
    private readonly HttpClient _http;

    public ReportFileNamesVersion(HttpClient? http = null)
    {
        _http = http ?? new HttpClient();
    }

    /// <summary>
    /// formData is sent exactly as given, with no fields added.
    /// </summary>
    public async Task<Dictionary<string, string>?> GetReportFileNamesAsync(Dictionary<string, string> formData)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Post, DorvoZa.Identity.Models.IdentityConfig.DeviceVersionEndpoint);
            request.Headers.TryAddWithoutValidation("X-Device-Name", DorvoZa.Identity.Models.IdentityConfig.DeviceName);
            request.Content = new FormUrlEncodedContent(formData);

            // The status code is not checked; a JSON error body still parses and gives empty
            // values.
            var response = await _http.SendAsync(request);
            return await ParseVersionResponseAsync(response);
        }
        catch { return null; }
    }

    // ─── Response parser ──────────────────────────────────────────────────────

    private async Task<Dictionary<string, string>?> ParseVersionResponseAsync(HttpResponseMessage response)
    {
        // An empty or non-JSON body throws from Parse, which the caller's catch turns into null.
        var json = await response.Content.ReadAsStringAsync();
        using var doc = JsonDocument.Parse(json);
        var root = doc.RootElement;

       

        // A property that is absent or JSON null becomes an empty string, so callers must check
        // for emptiness rather than key presence.
        return new Dictionary<string, string>
        {
            ["app_version"] = root.TryGetProperty("app_version", out var av) ? av.GetString() ?? string.Empty : string.Empty,
            ["ReportMonthlyTopSparkleUrl"] = root.TryGetProperty("ReportMonthlyTopSparkleUrl", out var mr) ? mr.GetString() ?? string.Empty : string.Empty,
            ["ReportMonthlyUserSparkleUrl"] = root.TryGetProperty("ReportMonthlyUserSparkleUrl", out var wkr) ? wkr.GetString() ?? string.Empty : string.Empty,
            ["ReportDailyRunTopSparkleUrl"] = root.TryGetProperty("ReportDailyRunTopSparkleUrl", out var mrTes) ? mrTes.GetString() ?? string.Empty : string.Empty,
            ["ReportWeeklyTopSparkleUrl"] = root.TryGetProperty("ReportWeeklyTopSparkleUrl", out var weeklyTop) ? weeklyTop.GetString() ?? string.Empty : string.Empty,
            ["ReportUserWeeklySparkleUrl"] = root.TryGetProperty("ReportUserWeeklySparkleUrl", out var weekly) ? weekly.GetString() ?? string.Empty : string.Empty,
            ["ReportUserDailyRunSparkleUrl"] = root.TryGetProperty("ReportUserDailyRunSparkleUrl", out var daily) ? daily.GetString() ?? string.Empty : string.Empty
     ,
        };
    }
}
