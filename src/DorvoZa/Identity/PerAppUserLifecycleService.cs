using System;
using System.IO;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// Idempotent per-app-user install / uninstall operations. Uses the
/// <c>.installed</c> sentinel as the single source of truth — if it
/// exists the install was committed; if it doesn't, the install is
/// either fresh or needs (re)run.
/// <para>
/// Install flow:
///   1. Emit JS surface (password-cache + WH_* env vars)
///   2. Verify JS surface artifacts exist
///   3. Write <c>.installed</c> sentinel (LAST — commits install)
/// </para>
/// <para>
/// Each step is idempotent: re-running after partial failure
/// converges to a fully-installed state. <c>.installed</c> is the
/// commit point.
/// </para>
/// </summary>
public class PerAppUserLifecycleService
{
    private readonly IPerAppUserPathLocator _paths;
    private readonly PerUserAppRegistry _registry;
    private readonly IWebView2PasswordCacheEmitter _passwordCache;
    private readonly IWebHelperEmitter _webHelper;
    private readonly DirectBrokerRegistrationService _broker;
    private readonly ILogger<PerAppUserLifecycleService> _logger;

    /// <summary>
    /// Sentinel file name written into per-app-user folder on
    /// successful install. Text content = JSON metadata (timestamp,
    /// pid, hostname) for forensics; double-use as the idempotency
    /// marker — if present, install was committed.
    /// </summary>
    public const string InstallSentinelFileName = ".installed";

    /// <summary>
    /// Constructor. All dependencies injected (interfaces) for
    /// testability. Tests can fake the path locator to use a tempdir,
    /// fake the registry, and verify behavior without side effects.
    /// </summary>
    public PerAppUserLifecycleService(
        IPerAppUserPathLocator paths,
        PerUserAppRegistry registry,
        IWebView2PasswordCacheEmitter passwordCache,
        IWebHelperEmitter webHelper,
        DirectBrokerRegistrationService broker,
        ILogger<PerAppUserLifecycleService> logger)
    {
        ArgumentNullException.ThrowIfNull(paths);
        ArgumentNullException.ThrowIfNull(registry);
        ArgumentNullException.ThrowIfNull(passwordCache);
        ArgumentNullException.ThrowIfNull(webHelper);
        ArgumentNullException.ThrowIfNull(broker);
        ArgumentNullException.ThrowIfNull(logger);
        _paths = paths;
        _registry = registry;
        _passwordCache = passwordCache;
        _webHelper = webHelper;
        _broker = broker;
        _logger = logger;
    }

    /// <summary>
    /// Installs the per-app-user folder for the given slug.
    /// Idempotent — calling twice with same slug is a no-op if the
    /// <c>.installed</c> sentinel exists. Calling on a fresh / partially
    /// installed folder completes the install.
    /// </summary>
    public InstallResult CreatePerAppUserInstall(string slug)
    {
        // Runs before any path is resolved or any file is touched, so a bad slug throws to the
        // caller instead of being turned into a failed result.
        ValidateSlug(slug);

        var root = _paths.GetRootFor(slug);
        var sentinelPath = Path.Combine(root, InstallSentinelFileName);

        // Fast path — already installed, nothing to do.
        if (File.Exists(sentinelPath))
        {
            _logger.LogInformation(
                "PerAppUser install for '{Slug}' already committed (sentinel exists at {Path}) — no-op.",
                slug, sentinelPath);
            // AlreadyInstalled is true only on this path, and the emitters are not called.
            return new InstallResult(Succeeded: true, AlreadyInstalled: true, FailureReason: null);
        }

        _logger.LogInformation(
            "PerAppUser install for '{Slug}' starting at root {Root}", slug, root);

        try
        {
            // JS surface (idempotent — overwrites unconditionally)
            _passwordCache.EmitCacheJs(slug);
            // Both emitters overwrite their output, so a rerun after a partial failure writes the
            // same scripts again.
            _webHelper.EmitAllForApp(slug);

            // Verify surface materialized
            if (!_passwordCache.Exists(slug))
                return Fail($"Password-cache JS missing after emit for '{slug}'.");
            // An empty list means every expected helper script is present. Any names it returns
            // are joined into the failure reason, so a caller can see which ones are absent.
            var missingWh = _webHelper.FindMissing(slug);
            if (missingWh.Count > 0)
                return Fail($"WH_*.js missing after emit for '{slug}': {string.Join(", ", missingWh)}");

            // 📌 commit point — write .installed sentinel
            var sentinelPayload = $$"""
                {
                  "installedAt": "{{DateTimeOffset.UtcNow:O}}",
                  "pid": {{Environment.ProcessId}},
                  "slug": "{{slug}}",
                  "hostName": "{{Environment.MachineName}}"
                }
                """;
            // The sentinel is written only after every emit and existence check has passed, so its
            // presence means the scripts were fully written. If this write throws, the catch below
            // reports failure and the next call reruns the whole flow.
            File.WriteAllText(sentinelPath, sentinelPayload);

            _logger.LogInformation(
                "PerAppUser install for '{Slug}' committed (sentinel={Sentinel}).",
                slug, sentinelPath);

            return new InstallResult(
                Succeeded: true, AlreadyInstalled: false, FailureReason: null);
        }
        catch (Exception ex)
        {
            // Any exception from the emit, check or sentinel steps ends up here with its message
            // as the reason. The sentinel exists only if the final write succeeded.
            _logger.LogError(ex,
                "PerAppUser install for '{Slug}' failed mid-flow — sentinel NOT written, retry will resume.",
                slug);
            return new InstallResult(
                Succeeded: false, AlreadyInstalled: false, FailureReason: ex.Message);
        }
    }

    /// <summary>
    /// Uninstalls the per-app-user folder. Idempotent — uninstall on
    /// missing folder is a no-op. Deletes the entire root recursively
    /// (sentinel + Profile + Local Storage + cookies + per-user
    /// credentials).
    /// </summary>
    public UninstallResult CreatePerAppUserUninstall(string slug)
    {
        ValidateSlug(slug);

        var root = _paths.GetRootFor(slug);
        // Only the root folder's existence is checked. A folder left from a failed install,
        // without the sentinel, is still fully removed.
        if (!Directory.Exists(root))
        {
            _logger.LogInformation(
                "PerAppUser uninstall for '{Slug}' — folder already absent ({Path}); no-op.",
                slug, root);
            return new UninstallResult(
                Succeeded: true, AlreadyAbsent: true, FailureReason: null);
        }

        try
        {
            // App-specific cleanup hook, overridable via subclass.
            OnUninstallPreCleanup(slug, root);

            _passwordCache.Delete(slug);
            _webHelper.DeleteAllForApp(slug);

            OnUninstallRemoveMarker(slug, root);

            // Recursive folder delete — wipes sentinel + Profile +
            // Local Storage + cookies + per-user credentials.
            Directory.Delete(root, recursive: true);

            OnUninstallPostCleanup(slug);

            _logger.LogInformation(
                "PerAppUser uninstall for '{Slug}' complete — folder removed.", slug);

            return new UninstallResult(
                Succeeded: true, AlreadyAbsent: false, FailureReason: null);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex,
                "PerAppUser uninstall for '{Slug}' failed mid-flow — partial state on disk; retry will resume.",
                slug);
            return new UninstallResult(
                Succeeded: false, AlreadyAbsent: false, FailureReason: ex.Message);
        }
    }

    /// <summary>Override hook for app-specific cleanup BEFORE the
    /// standard JS surface deletion. Default no-op.</summary>
    protected virtual void OnUninstallPreCleanup(string slug, string root) { }

    /// <summary>Override hook for app-specific marker removal (e.g.
    /// EXTALLOW). Default no-op.</summary>
    protected virtual void OnUninstallRemoveMarker(string slug, string root) { }

    /// <summary>Override hook for app-specific cleanup AFTER folder
    /// deletion. Default no-op.</summary>
    protected virtual void OnUninstallPostCleanup(string slug) { }

    /// <summary>
    /// Used only for checks that fail after the emit calls. It logs and returns a result with no
    /// exception, and the sentinel is left unwritten.
    /// </summary>
    private InstallResult Fail(string reason)
    {
        _logger.LogError(reason);
        return new InstallResult(Succeeded: false, AlreadyInstalled: false, FailureReason: reason);
    }

    private static void ValidateSlug(string slug)
    {
        if (string.IsNullOrWhiteSpace(slug))
            throw new ArgumentException("App slug must be non-empty.", nameof(slug));
        // The first character is checked only after the whitespace test, so slug[0] always exists
        // here. A slug of 17 characters, or one like "9abc", is rejected. Later characters are not
        // checked.
        if (slug.Length > 16 || !char.IsLetter(slug[0]))
            throw new ArgumentOutOfRangeException(
                nameof(slug),
                "App slug must be 1–16 characters starting with a letter (AppRegistry uses 8).");
    }
}

/// <summary>Result of <see cref="PerAppUserLifecycleService.CreatePerAppUserInstall"/>.</summary>
public sealed record InstallResult(
    bool Succeeded,
    bool AlreadyInstalled,
    string? FailureReason);

/// <summary>Result of <see cref="PerAppUserLifecycleService.CreatePerAppUserUninstall"/>.</summary>
public sealed record UninstallResult(
    bool Succeeded,
    bool AlreadyAbsent,
    string? FailureReason);
