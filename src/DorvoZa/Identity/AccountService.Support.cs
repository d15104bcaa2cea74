using System.Diagnostics;
using System.Net.NetworkInformation;
using Microsoft.AspNetCore.Http;
using NetSparkle;

namespace DorvoZa.Identity;

/// <summary>A service the app can wait on until it has finished starting.</summary>
public interface IWaitableAppServices : IDisposable
{
    bool IsReady();
    Task WaitForReadyAsync(CancellationToken cancellationToken = default);
}

/// <summary>A device id that arrived in a valid trusted-device cookie, and when it was first seen.</summary>
public sealed record TrustedDeviceRecord(string DeviceId, DateTimeOffset FirstSeenUtc);

public partial class AccountService
{
    /// <summary>Cookie that carries a device id this service handed out (the SHA-256 hex it resolves).</summary>
    public const string TrustedDeviceCookieName = "dorvoza_trusted_device";

    /// <summary>Everything from this flag on is cut from an installer's arguments.</summary>
    private const string AllowUnsafeFlag = "--allow-unsafe";

    private static readonly string[] TrustedDeviceHeaderCandidates = ["X-Trusted-Device-Id", "X-Device-Id"];

    /// <summary>The legacy Sparkle app cast (env DORVOZA_ACCOUNT_APPCAST_URL); none by default.</summary>
    public static string? AppCastUrl { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_ACCOUNT_APPCAST_URL");

    private static void EnsureStateDirectoriesExist()
    {
        Directory.CreateDirectory(AppPaths.DownloadPath);
    }

    private static TaskCompletionSource CreateSparkleEnableBarrier() =>
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    private async Task SetupSparkleAsync(CancellationToken cancellationToken)
    {
        await _setupSparkleSemaphore.WaitAsync(cancellationToken);
        try
        {
            lock (_sparkleLock)
            {
                if (_sparkle is not null)
                {
                    return;
                }

                _sparkle = new Sparkle(AppCastUrl);
                _sparkle.StartLoop(doInitialCheck: !string.IsNullOrWhiteSpace(AppCastUrl), forceInitialCheck: false);
            }

            lock (_enableSparkleLock)
            {
                _sparkleEnableBarrier.TrySetResult();
            }
        }
        finally
        {
            _setupSparkleSemaphore.Release();
        }
    }

    private bool TryValidateTrustedDeviceCookie(IRequestCookieCollection cookies, out TrustedDeviceRecord device)
    {
        device = null!;
        if (!cookies.TryGetValue(TrustedDeviceCookieName, out var raw))
        {
            return false;
        }

        var id = NormalizeTrustedDeviceId(raw ?? string.Empty)?.ToLowerInvariant();
        if (id is null || id.Length != 64 || !id.All(Uri.IsHexDigit))
        {
            return false;
        }

        device = _trustedDevices.GetOrAdd(id, static key => new TrustedDeviceRecord(key, DateTimeOffset.UtcNow));
        return true;
    }

    private static string? NormalizeTrustedDeviceId(string value)
    {
        value = value.Trim();
        return value.Length == 0 || value.Any(char.IsControl) ? null : value;
    }

    private static bool IsLikelyPhysicalNetworkInterface(NetworkInterface nic) =>
        nic.NetworkInterfaceType is NetworkInterfaceType.Ethernet or NetworkInterfaceType.Wireless80211
            or NetworkInterfaceType.GigabitEthernet or NetworkInterfaceType.FastEthernetT or NetworkInterfaceType.FastEthernetFx
        && nic.GetPhysicalAddress().GetAddressBytes().Length == 6;

    private static string? TryGetFirstOperationalMacAddress() =>
        GetLowestMacAddress(NetworkInterface.GetAllNetworkInterfaces()
            .Where(nic => nic.OperationalStatus == OperationalStatus.Up && IsLikelyPhysicalNetworkInterface(nic))
            .Select(nic => nic.GetPhysicalAddress().ToString()));

    private static string? TryGetFirstPhysicalMacAddress() => GetLowestMacAddress(EnumeratePhysicalMacAddresses());

    private static string? TryGetFirstUsableMacAddress(IEnumerable<string?> candidates) =>
        candidates.FirstOrDefault(candidate => !string.IsNullOrWhiteSpace(candidate));

    private static string? CanonicalizeMacAddress(string? value) => TryGetMacAddress(value);

    private static string? NormalizePath(string? path)
    {
        path = path?.Trim();
        return string.IsNullOrWhiteSpace(path) ? null : path;
    }

    /// <summary>The file's trimmed text; null when it is missing or cannot be read.</summary>
    private static async Task<string?> ReadTextAsync(string path, CancellationToken cancellationToken)
    {
        try
        {
            return File.Exists(path) ? (await File.ReadAllTextAsync(path, cancellationToken)).Trim() : null;
        }
        catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
        {
            return null;
        }
    }

    private static Task<string?> TryReadTextAsync(string path, CancellationToken cancellationToken) =>
        ReadTextAsync(path, cancellationToken);

    private static Task<string?> TryReadCommandLineOutputAsync(string fileName, string arguments, CancellationToken cancellationToken) =>
        TryRunAsync(new ProcessStartInfo(fileName, arguments), cancellationToken);

    private static Task<string?> TryReadCommandLineOutputAsync(string fileName, IEnumerable<string> arguments, CancellationToken cancellationToken) =>
        TryRunAsync(new ProcessStartInfo(fileName, arguments), cancellationToken);

    /// <summary>Runs a shell command line (pipes allowed); its output, or null when it fails.</summary>
    private static string? TryGetCommandLineOutput(string commandLine) =>
        OperatingSystem.IsWindows() ? null : TryRunAsync(new ProcessStartInfo("/bin/sh", ["-c", commandLine]), CancellationToken.None).GetAwaiter().GetResult();

    private static async Task<string?> TryRunAsync(ProcessStartInfo startInfo, CancellationToken cancellationToken)
    {
        startInfo.RedirectStandardOutput = true;
        startInfo.RedirectStandardError = true;
        startInfo.UseShellExecute = false;
        try
        {
            using var process = Process.Start(startInfo);
            if (process is null)
            {
                return null;
            }

            var output = process.StandardOutput.ReadToEndAsync(cancellationToken);
            _ = process.StandardError.ReadToEndAsync(cancellationToken);
            await process.WaitForExitAsync(cancellationToken);
            return process.ExitCode == 0 ? await output : null;
        }
        catch (Exception exception) when (exception is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            return null;
        }
    }
}
