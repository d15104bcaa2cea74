/*
 * Resolves a trusted-device id for a request, trying in order a validated trusted-device cookie,
 * the first non-blank value of a candidate header, the deviceId query parameter, and finally a
 * hash derived from the machine running this code. That hash combines the machine name with the
 * first hardware identifier found, searched from partition serials down through several MAC
 * address sources. The MAC helpers bring addresses into lowercase colon-separated form.
 */
using System.Net.Http.Json;
using System.Text;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Primitives;
using System.Net.NetworkInformation;
using System.Security.Cryptography;

namespace DorvoZa.Identity;

public partial class AccountService
{
    // ── Device id resolution ───────────────────────────────────────────────

    /// <summary>
    /// Returns a physical-device-scoped trusted-device id, or null if one
    /// cannot be determined safely.
    /// </summary>
    public async Task<string?> ResolveTrustedDeviceIdAsync(HttpContext httpContext, CancellationToken cancellationToken = default)
    {
        if (TryValidateTrustedDeviceCookie(httpContext.Request.Cookies, out var validatedDevice))
        {
            return validatedDevice.DeviceId;
        }

        // Headers are checked in TrustedDeviceHeaderCandidates order, and only the first value of
        // each is read; the first non-blank one is returned as sent, apart from trimming.
        foreach (var headerName in TrustedDeviceHeaderCandidates)
        {
            if (!httpContext.Request.Headers.TryGetValue(headerName, out var values) || values.Count == 0)
            {
                continue;
            }

            var candidate = values[0]?.Trim();
            if (!string.IsNullOrWhiteSpace(candidate))
            {
                return candidate;
            }
        }

        var queryDeviceId = httpContext.Request.Query["deviceId"].FirstOrDefault()?.Trim();
        if (!string.IsNullOrWhiteSpace(queryDeviceId))
        {
            return queryDeviceId;
        }

        // From here the id describes the machine running this code rather than the caller. Without
        // any hardware id the hash still covers the machine name alone.
        var strongHardwareId = await TryGetStrongHardwareDeviceIdAsync(cancellationToken);
        var payload = new StringBuilder();

        var machineName = Normalize(Environment.MachineName);
        if (!string.IsNullOrWhiteSpace(machineName))
        {
            payload.Append("machine=");
            payload.Append(machineName);
        }

        var normalizedStrongHardwareId = Normalize(strongHardwareId);
        if (!string.IsNullOrWhiteSpace(normalizedStrongHardwareId))
        {
            // Example payload: machine=HOST01;id=00:11:22:33:44:55. When only one part is present
            // it is hashed without the separator.
            if (payload.Length > 0) payload.Append(';');
            payload.Append("id=");
            payload.Append(normalizedStrongHardwareId);
        }

        if (payload.Length == 0)
        {
            return null;
        }

        // The result is 64 lowercase hex characters, so the same machine name and hardware id
        // always give the same id.
        var digest = SHA256.HashData(Encoding.UTF8.GetBytes(payload.ToString()));
        return Convert.ToHexString(digest).ToLowerInvariant();

        static string? Normalize(string? value)
        {
            value = value?.Trim();
            return string.IsNullOrWhiteSpace(value) ? null : value;
        }
    }

    // ── Hardware identifier sources ────────────────────────────────────────

    private async Task<string?> TryGetStrongHardwareDeviceIdAsync(CancellationToken cancellationToken = default)
    {
        // Partition serials come first, Windows then Linux; the Windows reader returns null on any
        // other platform.
        foreach (var readCandidate in new Func<CancellationToken, Task<string?>>[]
        {
            TryReadWindowsPartitionSerialVolumeIdAsync,
            TryReadLinuxPartitionSerialLabelAsync
        })
        {
            var candidate = NormalizeStrongHardwareIdentifier(await readCandidate(cancellationToken));
            if (!string.IsNullOrWhiteSpace(candidate))
            {
                return candidate;
            }
        }

        // Probing every network interface can be slow on some hosts; fall back
        // to the primary-candidate tier first and only do the expensive scan
        // when nothing better is available.
        var paths = await TryReadControllerPathsCandidateAsync(cancellationToken);
        var preferredMacFile = NormalizeStrongHardwareIdentifier(paths?.PreferredMacFile);
        if (!string.IsNullOrWhiteSpace(preferredMacFile))
        {
            return preferredMacFile;
        }

        // The sysfs interface scan sits between the preferred Windows adapter MAC and the fallback
        // Linux command-line MAC.
        var scanned = await TryScanHardwarePathsAsync(cancellationToken);
        if (!string.IsNullOrWhiteSpace(scanned))
        {
            return scanned;
        }

        // The remaining sources, in order, are the Linux command-line MAC, then the first
        // operational and then the first physical interface address; the first non-blank one wins.
        foreach (var macCandidate in new[]
                 {
                     NormalizeStrongHardwareIdentifier(paths?.FallbackMacFile),
                     NormalizeStrongHardwareIdentifier(TryGetFirstOperationalMacAddress()),
                     NormalizeStrongHardwareIdentifier(TryGetFirstPhysicalMacAddress())
                 })
        {
            if (!string.IsNullOrWhiteSpace(macCandidate))
            {
                return macCandidate;
            }
        }

        return null;
    }

    // ── Network MAC address helpers ────────────────────────────────────────

    private static IEnumerable<string> EnumeratePhysicalMacAddresses()
    {
        // Keeps interfaces accepted by IsLikelyPhysicalNetworkInterface and yields each physical
        // address as text, skipping blank ones.
        return NetworkInterface
            .GetAllNetworkInterfaces()
            .Where(IsLikelyPhysicalNetworkInterface)
            .Select(nic => nic.GetPhysicalAddress()?.ToString())
            .Where(value => !string.IsNullOrWhiteSpace(value))
            .Select(value => value!.Trim());
    }

    private static string? GetLowestMacAddress(IEnumerable<string> values)
    {
        var normalized = values
            .Select(NormalizeMacAddress)
            .Where(value => !string.IsNullOrWhiteSpace(value))
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(value => value, StringComparer.OrdinalIgnoreCase)
            .ToArray();

        // Returns the smallest distinct normalized address in ordinal case-insensitive order, for
        // example 00:1a:… before 3c:…, or null when none is usable.
        return normalized.Length == 0 ? null : normalized[0];
    }

    private static string? NormalizeMacAddress(string value)
    {
        var hex = new string((value ?? string.Empty).Where(Uri.IsHexDigit).ToArray()).ToLowerInvariant();
        // Separators and any other non-hex characters are dropped first; fewer than twelve digits,
        // or all zeros, gives null.
        if (hex.Length < 12 || hex.All(ch => ch == '0'))
        {
            return null;
        }

        // Only the first twelve digits are used, so AA-BB-CC-DD-EE-FF-00-11 becomes
        // aa:bb:cc:dd:ee:ff.
        return string.Join(":", Enumerable.Range(0, 6).Select(index => hex.Substring(index * 2, 2)));
    }
}
