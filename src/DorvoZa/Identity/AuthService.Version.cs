using System.Net;
using System.Net.Http.Json;

namespace DorvoZa.Identity;

/// <summary>
/// The Identity Gateway's update calls, used by <see cref="VersionService"/>. The gateway is the back end at
/// Program.AUTH_BACKEND_HOSTNAME: GET /update/appcast (the app cast), POST /update/check, POST /update/report.
/// </summary>
public partial class AuthService
{
    /// <summary>The app cast of the gateway; null when no gateway is set.</summary>
    public string? GetUpdateAppCastUrl()
        => string.IsNullOrWhiteSpace(Program.AUTH_BACKEND_HOSTNAME) ? null : $"{Program.AUTH_BACKEND_HOSTNAME.TrimEnd('/')}/update/appcast";

    /// <summary>Asks the gateway for the release offered to this installation; null when it cannot answer.</summary>
    public async Task<VersionCheckResult?> CheckVersionUpdateAsync(string appName, string currentVersion, string platform, string architecture)
    {
        if (string.IsNullOrWhiteSpace(Program.AUTH_BACKEND_HOSTNAME))
            return null;
        try
        {
            var response = await httpClient.PostAsJsonAsync($"{Program.AUTH_BACKEND_HOSTNAME.TrimEnd('/')}/update/check",
                new VersionUpdateRequest { AppName = appName, CurrentVersion = currentVersion, Platform = platform, Architecture = architecture });
            if (response.StatusCode != HttpStatusCode.OK)
            {
                Console.WriteLine($"/update/check response: {(int)response.StatusCode}");
                return null;
            }
            return await response.Content.ReadFromJsonAsync<VersionCheckResult>();
        }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or System.Text.Json.JsonException)
        {
            Console.Error.WriteLine($"/update/check failed: {ex.Message}");
            return null;
        }
    }

    /// <summary>Tells the gateway how an installation ended; throws when the gateway does not take it.</summary>
    public async Task ReportVersionUpdateAsync(VersionReport report)
    {
        var response = await httpClient.PostAsJsonAsync($"{Program.AUTH_BACKEND_HOSTNAME?.TrimEnd('/')}/update/report", report);
        response.EnsureSuccessStatusCode();
    }
}
