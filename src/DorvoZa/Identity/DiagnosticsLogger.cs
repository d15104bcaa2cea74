using System.Security.Cryptography;
using System.Text;

namespace DorvoZa.Identity;

/// <summary>
/// Lightweight, privacy-conscious diagnostics log for sign-in problems.
/// Appends one file per day under the caller's data directory (e.g.
/// %ProgramData%\AegisiumPlayer\diagnostics). A GUI exe does not host stdout,
/// so file logging is the only way to get visibility into a sign-in flow that
/// fails without an obvious crash.
///
/// Privacy: every value that could be logged from a token, OAuth request or
/// app-link URI (bearer JWT, refresh token, authorization code, PKCE verifier,
/// OAuth state value) is fingerprinted rather than written verbatim - a
/// 12-character SHA-256 prefix is enough to correlate repeated attempts during
/// support without ever storing the secret itself.
/// </summary>
public static partial class DiagnosticsLogger
{
    /// <summary>
    /// Serializes Configure and every log append, so lines from concurrent callers never interleave
    /// within one daily file.
    /// </summary>
    private static readonly object SyncRoot = new();
    private static string? _directory;

    /// <summary>
    /// Application data directory (e.g. %ProgramData%\AegisiumPlayer) that
    /// Diagnostics lives under.
    /// </summary>
    public static string AppDir =>
        Path.GetFullPath(Path.GetDirectoryName(Directory) ?? Directory);

    /// <summary>
    /// Resolved on first read and cached; Configure(null) clears the cache so the next read
    /// resolves the default again.
    /// </summary>
    public static string Directory =>
        _directory ??= CommonConfigurationPaths.ResolveDataPath("Diagnostics");

    /// <summary>
    /// Changes the diagnostics directory. Pass null to restore the default data
    /// directory resolution.
    /// </summary>
    public static void Configure(string? directory)
    {
        // A whitespace-only path counts as null and restores the default location.
        lock (SyncRoot)
            _directory = string.IsNullOrWhiteSpace(directory) ? null : directory;
    }

    /// <summary>
    /// One-way SHA-256 fingerprint of a secret-like value, lowercase hex (first
    /// 12 characters) so it is anonymous while still useful for correlating
    /// repeated attempts during support.
    /// </summary>
    public static string Fingerprint(string? value)
    {
        // Absent values log as "(none)" instead of a hash, so a missing token is distinguishable
        // from a present one.
        if (string.IsNullOrWhiteSpace(value))
            return "(none)";

        // Trimming makes values that differ only in surrounding whitespace share a fingerprint.
        // Six bytes give 6 × 2 = 12 hex characters.
        var prefix = SHA256.HashData(Encoding.UTF8.GetBytes(value.Trim()))[..6];
        // Convert.ToHexString emits uppercase; lowercase matches the SessionFingerprint format.
        return Convert.ToHexString(prefix).ToLowerInvariant();
    }

    /// <summary>
    /// Everything useful about a failed sign-in, collected in one place for the
    /// diagnostics panel: app and OS version, the launcher log tail, and the
    /// ready-to-paste HTTP 500 correlation details (contact email, trace ID,
    /// session fingerprint). Each bundle line is logged too, so the persisted
    /// daily log is self-contained for support.
    /// </summary>
    public static IReadOnlyList<string> CollectFailureBundle(IdentityOperationResult? result = null)
    {
        var bundle = new List<string>
        {
            $"App: {AppIdentity.Version} build {AppIdentity.BuildLabel}  BelvonixPlayer.exe {AppIdentity.ExecutableFileVersion}",
            $"OS: {AppIdentity.OperatingSystemDescription} ({(Environment.Is64BitOperatingSystem ? "x64" : "x86")})  Runtime: {AppIdentity.RuntimeDescription}",
        };

        var launcherLog = Path.Combine(
            CommonConfigurationPaths.ResolveDataPath("Launcher"),
            "logs",
            "belvonix-launcher.log");
        if (File.Exists(launcherLog))
        {
            bundle.Add($"Launcher log ({launcherLog}), last lines:");
            try
            {
                // Only the last 30 lines are kept. A read failure, for example a file held open by
                // the launcher, becomes a bundle line instead of aborting the bundle.
                bundle.AddRange(File.ReadLines(launcherLog).TakeLast(30));
            }
            catch (Exception ex)
            {
                bundle.Add($"(launcher log unreadable: {ex.Message})");
            }
        }

        if (result is not null)
        {
            var details = BuildErrorDetails(result);
            if (!string.IsNullOrWhiteSpace(details))
            {
                bundle.Add("HTTP 500 correlation details:");
                // BuildErrorDetails joins its lines with Environment.NewLine, so splitting on it
                // restores one bundle entry per line.
                bundle.AddRange(details.Split(Environment.NewLine));
            }
        }

        // Logging happens before returning, so when CaptureForExport copies the daily log, the
        // copy already holds this bundle.
        foreach (var line in bundle)
            Write("Bundle", line);

        return bundle;
    }

    /// <summary>
    /// Exports the daily log and a failure-bundle snapshot to a timestamped
    /// directory on the user's Desktop and returns a human-readable summary for
    /// the clipboard: the ready-to-paste correlation details first, then the
    /// Desktop paths.
    /// </summary>
    public static string CaptureForExport(IdentityOperationResult? result)
    {
        var lines = CollectFailureBundle(result);

        // Null unless the result is a server failure with something to correlate; the summary then
        // starts with the Desktop paths.
        var error = BuildErrorDetails(result);

        // The name has one-second resolution, so two exports within the same second share a
        // directory and overwrite its files.
        var exportDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.Desktop),
            $"BelvonixPlayer-diagnostics-{DateTimeOffset.UtcNow.ToLocalTime():yyyyMMdd-HHmmss}");
        // Unlike Write, export I/O failures are not caught and reach the caller.
        System.IO.Directory.CreateDirectory(exportDir);

        // Same local-date naming as Write, so this picks the file Write is appending to today.
        var date = DateTimeOffset.UtcNow.ToLocalTime().ToString("yyyyMMdd");
        var dailyLog = Path.Combine(Directory, $"{date}.log");
        if (File.Exists(dailyLog))
            File.Copy(dailyLog, Path.Combine(exportDir, Path.GetFileName(dailyLog)), overwrite: true);

        File.WriteAllLines(Path.Combine(exportDir, "failure-bundle.txt"), lines);

        var summary = new StringBuilder();
        if (!string.IsNullOrWhiteSpace(error))
            summary.Append(error).Append(Environment.NewLine).Append(Environment.NewLine);

        summary.Append("Full diagnostics were copied to your Desktop: ").Append(exportDir);
        summary.Append(Environment.NewLine)
               .Append("  - failure-bundle.txt: app/OS versions, launcher log tail, and the details above")
               .Append(Environment.NewLine)
               .Append("  - ").Append(Path.GetFileName(dailyLog))
               .Append(": this app's sign-in diagnostics log for ").Append(date).Append(Environment.NewLine);

        return summary.ToString();
    }

    /// <summary>
    /// Ready-to-paste correlation block for an HTTP 500 failure: the HOST
    /// MACHINE contact email (who to ping), plus the X-Trace-Id server log
    /// lookup key and session fingerprint for the ACCOUNT SERVER operator.
    /// Returns null for any other failure.
    /// </summary>
    public static string? BuildErrorDetails(IdentityOperationResult? result)
    {
        if (result is null || !IsServerFailureResult(result))
            return null;

        var email = ExtractHostMachineContactEmail(result.Error!);
        var hasTraceId = !string.IsNullOrWhiteSpace(result.TraceId);
        var hasSessionFingerprint = !string.IsNullOrWhiteSpace(result.SessionFingerprint);
        // With nothing to correlate the caller gets null and prints no heading.
        if (email is null && !hasTraceId && !hasSessionFingerprint)
            return null;

        var sb = new StringBuilder();

        if (email is not null)
            sb.Append("Who to contact: \"").Append(email)
              .Append("\" (the HOST MACHINE contact email returned by /.well-known/belvonix/identity or the identity endpoint).")
              .Append(Environment.NewLine);

        if (hasTraceId || hasSessionFingerprint)
        {
            sb.Append("ACCOUNT SERVER correlation (paste both to the account server operator):")
              .Append(Environment.NewLine);
            if (hasTraceId)
                sb.Append("X-Trace-Id: ").Append(result.TraceId).Append(Environment.NewLine);
            if (hasSessionFingerprint)
                sb.Append("Session fingerprint: ").Append(result.SessionFingerprint).Append(Environment.NewLine);
            sb.Append("The operator filters the identity server journal/stderr by that X-Trace-Id (plus session fingerprint, a 12-hex-character prefix of the session-ticket hash, find the exact account).");
        }

        // Strips any trailing run of CR/LF characters, so callers control the separators after the
        // block.
        return sb.ToString().TrimEnd(Environment.NewLine.ToCharArray());
    }

    public static void Write(string category, string line)
    {
        lock (SyncRoot)
        {
            try
            {
                // Created on every write, so a deleted or newly configured directory is recreated.
                System.IO.Directory.CreateDirectory(Directory);
                var date = DateTimeOffset.UtcNow.ToLocalTime().ToString("yyyyMMdd");
                var path = Path.Combine(Directory, $"{date}.log");
                File.AppendAllText(path,
                    $"[{DateTimeOffset.UtcNow.ToLocalTime():O}] [{category}] {line}{Environment.NewLine}");
            }
            catch (Exception ex)
            {
                // A logging failure never propagates to the sign-in flow; the line survives only
                // in debugger output.
                System.Diagnostics.Debug.WriteLine($"[IdentityDiagnostics] {category}: {line}");
                System.Diagnostics.Debug.WriteLine($"[IdentityDiagnostics] log write failed: {ex.Message}");
            }
        }
    }
}
