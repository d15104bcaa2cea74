/*
 * Checks a JSON appcast feed for a newer release of the running app and reports the outcome
 * through an event, a shared-state record and JSON strings. StartLoop drives checks from a
 * twelve-hour timer plus an immediate first check, and those checks run through
 * PerformUpdateCheckAsync, which lets only one check run at a time and raises UpdateAvailable.
 * Each check builds an architecture-specific feed URL and sends a bearer token on a shared static
 * HttpClient. It then deserializes the feed into AppCastResponse and compares the first item's
 * version with SharedState.AppVersion. The result is packed into UpdateCheckResult, copied into
 * SharedState.AppcastUpdateResult and logged.
 */
using System.Diagnostics;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using DorvoZa.Identity.Diagnostics;

namespace DorvoZa.Identity;

/// <summary>
/// Represents the response from the 12hr appcast endpoint.
/// </summary>
public class AppCastResponse
{
    [JsonPropertyName("title")]
    public string? Title { get; set; }

    [JsonPropertyName("link")]
    public string? Link { get; set; }

    [JsonPropertyName("items")]
    public List<AppCastItem>? Items { get; set; }
}

/// <summary>
/// Represents a single item in the 12hr appcast response.
/// </summary>
public class AppCastItem
{
    [JsonPropertyName("title")]
    public string? Title { get; set; }

    [JsonPropertyName("link")]
    public string? Link { get; set; }

    /// <summary>
    /// An absent version stays empty, which the feed check treats the same as a feed without items.
    /// </summary>
    [JsonPropertyName("version")]
    public string Version { get; set; } = string.Empty;

    [JsonPropertyName("display_version")]
    public string DisplayVersion { get; set; } = string.Empty;

    [JsonPropertyName("channel")]
    public string? Channel { get; set; }

    [JsonPropertyName("os")]
    public string? Os { get; set; }

    [JsonPropertyName("arch")]
    public string? Arch { get; set; }

    [JsonPropertyName("url")]
    public string? Url { get; set; }

    /// <summary>
    /// A missing size reads as zero.
    /// </summary>
    [JsonPropertyName("size")]
    public long Size { get; set; }

    [JsonPropertyName("signature")]
    public string? Signature { get; set; }

    [JsonPropertyName("release_notes")]
    public AppCastReleaseNotes? ReleaseNotes { get; set; }

    [JsonPropertyName("minimum_system_version")]
    public string? MinimumSystemVersion { get; set; }

    [JsonPropertyName("pub_date")]
    public string? PubDate { get; set; }
}

/// <summary>
/// Polls the 12hr appcast signed feed and produces a JSON string containing
/// version-check results, suitable for delivery to the web UI.
/// </summary>
public sealed class UpdateChecker : IDisposable
{
    private readonly SharedState _shared;
    /// <summary>
    /// One client is shared by every instance, so its default headers, including the Authorization
    /// header set before each feed request, apply to all requests it sends.
    /// </summary>
    private static readonly HttpClient HttpClient;
    /// <summary>
    /// Single permit; PerformUpdateCheckAsync takes it without waiting, so overlapping checks are
    /// dropped, not queued.
    /// </summary>
    private readonly SemaphoreSlim _checkLock = new(1, 1);
    private System.Timers.Timer? _updateCheckTimer;
    private bool _disposed;

    // Event raised when an update is available
    public event EventHandler<UpdateAvailableEventArgs>? UpdateAvailable;

    /// <summary>
    /// If client setup throws, the error is logged and rethrown, so the type fails to initialize
    /// and later uses of UpdateChecker throw TypeInitializationException.
    /// </summary>
    static UpdateChecker()
    {
        try
        {
            Logger.Instance.Trace("UpdateChecker.cctor: starting handler init");
            HttpClient = new HttpClient
            {
                Timeout = TimeSpan.FromSeconds(30)
            };
            HttpClient.DefaultRequestHeaders.Add("User-Agent", $"{AppInfo.Name}-VersionChecker/1.0");
            HttpClient.DefaultRequestHeaders.Add("Accept", "application/json");
            Logger.Instance.Trace("UpdateChecker.cctor: done");
        }
        catch (Exception ex)
        {
            Logger.Instance.Error($"UpdateChecker.cctor failed: {ex}");
            throw;
        }
    }

    public UpdateChecker(SharedState shared)
    {
        _shared = shared;
    }

    /// <summary>
    /// Starts the periodic update check loop.
    /// </summary>
    public void StartLoop(bool interactive)
    {
        // Cancel existing timer if running
        if (_updateCheckTimer != null)
        {
            // Unhooking and disposing the old timer keeps repeated StartLoop calls from stacking
            // timers that would each fire checks.
            _updateCheckTimer.Stop();
            _updateCheckTimer.Elapsed -= OnTimerElapsed;
            _updateCheckTimer.Dispose();
        }

        // Created disabled and started explicitly below; AutoReset repeats the elapsed event every
        // twelve hours.
        _updateCheckTimer = new System.Timers.Timer(TimeSpan.FromHours(12).TotalMilliseconds)
        {
            AutoReset = true,
            Enabled = false
        };
        _updateCheckTimer.Elapsed += OnTimerElapsed;

        // Fire first check immediately
        _updateCheckTimer.Start();
        // The timer's first tick comes only after twelve hours, so the first check is started here
        // directly; its task is discarded, and PerformUpdateCheckAsync catches check failures
        // itself.
        _ = OnUpdateCheckTick(null, null!);

        // Interactive: also check at 30 seconds
        if (interactive)
        {
            // The callback starts another check; if an earlier check still holds the lock, this
            // one is logged and skipped.
            TimeSpan.FromSeconds(30).AddingInternalTimout(() =>
            {
                _ = OnUpdateCheckTick(null, null!);
                return Task.CompletedTask;
            });
        }
    }

    /// <summary>
    /// Stops the update check timer.
    /// </summary>
    public void StopLoop()
    {
        _updateCheckTimer?.Stop();
    }

    /// <summary>
    /// Forces an immediate update check (e.g., when user opens the app info panel).
    /// </summary>
    public async Task<string> CheckForUpdateNowAsync()
    {
        if (!_disposed)
        {
            await PerformUpdateCheckAsync();
        }
        return JsonSerializer.Serialize(new { success = true, hasUpdate = false, releaseNotes = "" });
    }

    private void OnTimerElapsed(object? sender, System.Timers.ElapsedEventArgs e)
    {
        _ = OnUpdateCheckTick(sender, e);
    }

    private async Task OnUpdateCheckTick(object? sender, System.Timers.ElapsedEventArgs? e)
    {
        // Ticks that arrive after Dispose return before touching the disposed lock.
        if (_disposed) return;
        await PerformUpdateCheckAsync();
    }

    private async Task PerformUpdateCheckAsync()
    {
        // Skip if already checking (prevent concurrent checks)
        if (!await _checkLock.WaitAsync(TimeSpan.Zero))
        {
            // WaitAsync with a zero timeout returns false at once when another check holds the
            // permit.
            Logger.Instance.Info("UpdateChecker: already checking, skipping");
            return;
        }

        // The permit is released in finally only after it was acquired; the skip path above
        // returns before entering try.
        try
        {
            // Subscribers get a null sender and the result's Url, which is the feed URL, as
            // AppCastUri; LatestVersion is the running version when the check was disabled or
            // ended early.
            var result = await PerformCheckAsyncInner();
            // Raise the update available event with the result
            UpdateAvailable?.Invoke(null, new UpdateAvailableEventArgs
            {
                HasUpdate = result.HasUpdate,
                LatestVersion = result.Version,
                DisplayVersion = result.DisplayVersion,
                ReleaseNotes = result.ReleaseNotes,
                DownloadUrl = result.DownloadUrl,
                AppCastUri = result.Url
            });
        }
        catch (Exception ex)
        {
            Logger.Instance.Error($"UpdateChecker: check failed: {ex}");
            // Any exception from the check, such as a malformed feed body, still reaches
            // subscribers as a no-update event.
            UpdateAvailable?.Invoke(null, new UpdateAvailableEventArgs
            {
                HasUpdate = false
            });
        }
        finally
        {
            _checkLock.Release();
        }
    }

    /// <summary>
    /// Executes a single update check against the appcast feed. Returns a
    /// JSON string suitable for direct output to the web UI or CLI.
    /// </summary>
    public async Task<string> CheckForUpdateAsync()
    {
        // Unlike the timer path, this neither takes the lock nor checks disposal, and exceptions
        // such as a JSON parse failure propagate to the caller.
        var result = await PerformCheckAsyncInner();
        return JsonSerializer.Serialize(new
        {
            success = true,
            hasUpdate = result.HasUpdate,
            version = result.Version,
            displayVersion = result.DisplayVersion,
            releaseNotes = result.ReleaseNotes,
            downloadUrl = result.DownloadUrl,
            yourVersion = _shared.AppVersion
        });
    }

    private async Task<UpdateCheckResult> PerformCheckAsyncInner()
    {
        // With checks disabled, nothing is requested or stored in shared state; the result carries
        // the running version and empty strings.
        if (_shared.DisableCheck)
        {
            Logger.Instance.Info("UpdateChecker: disabled by --no-check");
            return new UpdateCheckResult(false, _shared.AppVersion, "", "", "", "");
        }

        var result = await PerformAppCastCheckAsync();
        // Copied into shared state for other readers; Size is stored as zero and the signature is
        // not kept.
        _shared.AppcastUpdateResult = new AppUpdateResult(
            Version: result.Version,
            DisplayVersion: result.DisplayVersion,
            Size: 0,
            Url: result.DownloadUrl,
            ReleaseNotes: result.ReleaseNotes,
            HasUpdate: result.HasUpdate);

        LogAppcastResult(result);
        return result;
    }

    private void LogAppcastResult(UpdateCheckResult result)
    {
        if (result.HasUpdate)
        {
            Logger.Instance.Info($"UpdateChecker: update available — {AppInfo.Name} {_shared.AppVersion} -> {result.DisplayVersion} (appcast)");
            return;
        }

        Logger.Instance.Info($"UpdateChecker: up to date (appcast)");
    }

    private async Task<UpdateCheckResult> PerformAppCastCheckAsync()
    {
        // Any architecture other than Arm64, including 32-bit x86 and Arm, maps to x64.
        var arch = RuntimeInformation.OSArchitecture == Architecture.Arm64 ? "arm64" : "x64";
        // Trailing slashes are trimmed so the fallback URL has a single separator before
        // app/updates; the fallback is used only when StaticWebView is null or returns null.
        var host = _shared.ApiAddress.TrimEnd('/');
        var feedUrl = _shared.StaticWebView?.GetLatestReleaseAppcastUrl(arch)
            ?? $"{host}/app/updates/{arch}/bbrelay/releases/latest?format=appcast";

        // Set on the shared client's defaults just before the request, so the token also
        // accompanies later requests sent through the same static client.
        HttpClient.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", _shared.GetAccessToken());

        HttpResponseMessage response;
        try
        {
            // Network errors and the 30-second timeout surface here as exceptions and become a
            // no-update result that still carries the feed URL.
            response = await HttpClient.GetAsync(feedUrl);
        }
        catch (Exception ex)
        {
            Logger.Instance.Error($"UpdateChecker: feed request failed: {ex.GetType().Name}: {ex.Message}");
            return new UpdateCheckResult(false, _shared.AppVersion, "", "", "", feedUrl);
        }

        // A 304 response is treated as nothing new.
        if (response.StatusCode == HttpStatusCode.NotModified)
            return new UpdateCheckResult(false, _shared.AppVersion, "", "", "", feedUrl);

        if (!response.IsSuccessStatusCode)
        {
            Logger.Instance.Error($"UpdateChecker: feed returned HTTP {(int)response.StatusCode}");
            return new UpdateCheckResult(false, _shared.AppVersion, "", "", "", feedUrl);
        }

        var feed = await response.Content.ReadFromJsonAsync<AppCastResponse>();
        // Only the first item is examined, whatever its channel, os or arch fields say.
        var item = feed?.Items?.FirstOrDefault();
        if (feed is null || item is null || string.IsNullOrEmpty(item.Version))
        {
            Logger.Instance.Info("UpdateChecker: appcast feed has no items — no updates published for this channel/arch");
            return new UpdateCheckResult(false, _shared.AppVersion, "", "", "", feedUrl);
        }

        var currentVersion = VersionComparer.Parse(_shared.AppVersion);
        var latestVersion = VersionComparer.Parse(item.Version);
        // When the feed's version is equal to or older than the running one, the result keeps the
        // feed's version and display version but reports no update.
        if (latestVersion <= currentVersion)
            return new UpdateCheckResult(false, item.Version, item.DisplayVersion, "", "", feedUrl);

        var releaseNotesHtml = item.ReleaseNotes?.HtmlContent ?? "";
        var downloadUrl = item.Url ?? "";
        // The signature lands in Ed25519Signature by position, and downloadUrl fills the trailing
        // optional parameter.
        var signature = item.Signature ?? "";
       
        return new UpdateCheckResult(
            true,
            item.Version,
            item.DisplayVersion,
            releaseNotesHtml,
            signature,
            feedUrl,
            downloadUrl);
    }

    public void Dispose()
    {
        if (_disposed) return;
        // Set first so later ticks and CheckForUpdateNowAsync skip their checks once disposal
        // begins.
        _disposed = true;
        _updateCheckTimer?.Stop();
        _updateCheckTimer?.Dispose();
        _checkLock.Dispose();
    }
}

/// <summary>
/// Release notes attached to an appcast item.
/// </summary>
public sealed class AppCastReleaseNotes
{
    [JsonPropertyName("html_content")]
    public string? HtmlContent { get; set; }

    [JsonPropertyName("format")]
    public string? Format { get; set; }
}

/// <summary>
/// Positional: the sixth value is the feed URL, and DownloadUrl defaults to empty, being set only
/// when an update is found.
/// </summary>
internal sealed record UpdateCheckResult(
    bool HasUpdate,
    string Version,
    string DisplayVersion,
    string ReleaseNotes,
    string Ed25519Signature,
    string Url,
    string DownloadUrl = "");
