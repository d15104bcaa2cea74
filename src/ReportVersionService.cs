/*
 * Posts caller-supplied form fields to the configured device-version endpoint with a device-name
 * header and reads the JSON reply. The reply's top-level property names are compared against the
 * category names in a fixed order, and the first match chooses which pair of sparkle URL
 * properties is copied into the result. Every matching category builds its result through
 * AuthResult.Monthly. Any exception, from the request or from parsing, becomes a failure result
 * instead of propagating.
 */
using System.Text.Json;
using DorvoZa.Identity.Models;

/// <summary>
/// Service for handling the version of the ReportMonthly file.
/// </summary>
public class ReportVersionService
{
    private readonly HttpClient _http;

    /// <summary>
    /// When no client is passed, the service creates and keeps its own HttpClient, and every call
    /// reuses it.
    /// </summary>
    public ReportVersionService(HttpClient? http = null)
    {
        _http = http ?? new HttpClient();
    }

    /// <summary>
    /// All names except NoMatch are matched via nameof as top-level JSON property names, so
    /// renaming a member changes the key the reply must contain; NoMatch is never looked up.
    /// </summary>
    public enum ResponseCategory
    {
        NoMatch,
        Monthly,
        User,
        WeeklyTop,
        WeeklyUser,
        Daily
    }

    public async Task<AuthResult> GetResponseVersionAsync(Dictionary<string, string> formData)
    {
        // This try covers a null formData, transport errors, a non-JSON body and a non-object
        // root, on which TryGetProperty throws; all of these fall into the single catch.
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Post, DorvoZa.Identity.Models.IdentityConfig.DeviceVersionEndpoint);
            request.Headers.TryAddWithoutValidation("X-Device-Name", DorvoZa.Identity.Models.IdentityConfig.DeviceName);
            request.Content = new FormUrlEncodedContent(formData);

            // The status code is not inspected, so an error body is parsed like any other reply.
            var response = await _http.SendAsync(request);
            var json = await response.Content.ReadAsStringAsync();
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            // Checks run in declaration order and the first hit wins: a reply holding both
            // "Monthly" and "Daily" yields the monthly URLs. Only the key's presence matters, not
            // its value, and a missing URL key becomes an empty string.
            if (root.TryGetProperty(nameof(ResponseCategory.Monthly), out var monthly))
            {
                return AuthResult.Monthly(
                    ReportDailyRunTopSparkleUrl: root.TryGetProperty("ReportMonthlyTopSparkleUrl", out var ReportMonthlyTopSparkleUrl) ? ReportMonthlyTopSparkleUrl.ToString() : string.Empty,
                    ReportUserWeeklySparkleUrl: root.TryGetProperty("ReportMonthlyUserSparkleUrl", out var ReportMonthlyUserSparkleUrl) ? ReportMonthlyUserSparkleUrl.ToString() : string.Empty
                );
            }
            // Reads the same two monthly keys as the Monthly branch above.
            if (root.TryGetProperty(nameof(ResponseCategory.User), out var user))
            {
                return AuthResult.Monthly(
                    ReportDailyRunTopSparkleUrl: root.TryGetProperty("ReportMonthlyTopSparkleUrl", out var ReportMonthlyTopSparkleUrlUser) ? ReportMonthlyTopSparkleUrlUser.ToString() : string.Empty,
                    ReportUserWeeklySparkleUrl: root.TryGetProperty("ReportMonthlyUserSparkleUrl", out var ReportMonthlyUserSparkleUrlUser) ? ReportMonthlyUserSparkleUrlUser.ToString() : string.Empty)
                    ;
            }
            if (root.TryGetProperty(nameof(ResponseCategory.WeeklyTop), out var weeklyTop))
            {
                return AuthResult.Monthly(
                    ReportDailyRunTopSparkleUrl: root.TryGetProperty("ReportWeeklyTopSparkleUrl", out var ReportWeeklyTopSparkleUrl) ? ReportWeeklyTopSparkleUrl.ToString() : string.Empty,
                    ReportUserWeeklySparkleUrl: root.TryGetProperty("ReportUserWeeklySparkleUrl", out var ReportUserWeeklySparkleUrl) ? ReportUserWeeklySparkleUrl.ToString() : string.Empty);
            }
            if (root.TryGetProperty(nameof(ResponseCategory.WeeklyUser), out var weeklyUser))
            {
                return AuthResult.Monthly(
                    ReportDailyRunTopSparkleUrl: root.TryGetProperty("ReportWeeklyTopSparkleUrl", out var ReportWeeklyTopSparkleUrlUser)? ReportWeeklyTopSparkleUrlUser.ToString() : string.Empty,
                    ReportUserWeeklySparkleUrl: root.TryGetProperty("ReportUserWeeklySparkleUrl", out var ReportUserWeeklySparkleUrlUser)? ReportUserWeeklySparkleUrlUser.ToString() : string.Empty);
            }
            // Daily URLs are returned through the same two named parameters the weekly and monthly
            // branches use.
            if (root.TryGetProperty(nameof(ResponseCategory.Daily), out var daily))
            {
                return AuthResult.Monthly(
                    ReportDailyRunTopSparkleUrl: root.TryGetProperty("ReportDailyRunTopSparkleUrl", out var ReportDailyRunTopSparkleUrl)? ReportDailyRunTopSparkleUrl.ToString() : string.Empty,
                    ReportUserWeeklySparkleUrl: root.TryGetProperty("ReportUserDailyRunSparkleUrl", out var ReportUserDailyRunSparkleUrl) ? ReportUserDailyRunSparkleUrl.ToString() : string.Empty);
            }
            // Reached when the root object has none of the five category keys, for example an
            // empty {}.
            return AuthResult.Failure("No valid response categories found in the response.");
        }
        catch { return AuthResult.Failure("Initial exchange failed."); }
    }
}
