/*
 * Holds the Windows volume-serial reader and helpers shared by the hardware-id partials. These run
 * WMI work on a dedicated background thread, map a Linux partition to its parent disk through
 * sysfs, follow sysfs symlinks and normalize identifiers. The volume reader ranks lettered volumes
 * that have a serial, preferring names matched by WindowsPartitionSerialVolumeIdRegex.
 * RunWmiTaskAsync turns a synchronous query into a task that also ends as soon as the token is
 * cancelled.
 */
using System.Management;
using System.Net.Http.Json;
using System.Text.Json;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Primitives;
using NetSparkle;
using Microsoft.AspNetCore.Hosting;
using DorvoZa.Identity.Controllers;
using DorvoZa.Identity.Helpers.FilterHelpers.BaseFilters;
using DorvoZa.Identity.Helpers.FilterHelpers.Filters;
using DorvoZa.Identity.Helpers.UnitHelpers;
using System.IO.Pipes;
using System.Net.NetworkInformation;
using System.Reflection.Emit;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Authentication;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.Tokens;
using Microsoft.IdentityModel.JsonWebTokens;

namespace DorvoZa.Identity;

public partial class AccountService
{
    // ── Windows partition serial helpers 
    private async Task<string?> TryReadWindowsPartitionSerialVolumeIdAsync(CancellationToken cancellationToken = default)
    {
        if (!OperatingSystem.IsWindows())
        {
            return null;
        }

        return await RunWmiTaskAsync(static () =>
            {
                try
                {
                    using var searcher = new ManagementObjectSearcher("root\\CIMV2",
                        """
                        SELECT SerialNumber, Name, DriveLetter, DeviceID FROM Win32_Volume
                        WHERE DriveLetter IS NOT NULL AND Capacity > 0
                        """);

                    // Ranking order is names matching BB_ plus digits first, then volumes with a
                    // drive letter, then drive letter, device id, name and serial in ordinal
                    // case-insensitive order. For example, with C and D both unmatched, C wins.
                    var bestCandidate = searcher
                        .Get()
                        .OfType<ManagementObject>()
                        .Select(volume =>
                        {
                            // The trailing colon is removed, so "C:" is compared as "C".
                            var driveLetter = NormalizeStrongHardwareIdentifier((volume["DriveLetter"] as string)?.TrimEnd(':'));
                            var deviceId = NormalizeStrongHardwareIdentifier(volume["DeviceID"] as string);
                            var volumeName = NormalizeStrongHardwareIdentifier(volume["Name"] as string);
                            // Whatever type WMI returns, the serial is used in its ToString text
                            // form.
                            var serialNumber = NormalizeStrongHardwareIdentifier(volume["SerialNumber"]?.ToString());

                            return new
                            {
                                DriveLetter = driveLetter,
                                DeviceId = deviceId,
                                VolumeName = volumeName,
                                SerialNumber = serialNumber,
                                IsPreferred = WindowsPartitionSerialVolumeIdRegex().IsMatch(volumeName ?? string.Empty)
                            };
                        })
                        .Where(candidate => !string.IsNullOrWhiteSpace(candidate.SerialNumber))
                        .OrderByDescending(candidate => candidate.IsPreferred)
                        .ThenByDescending(candidate => !string.IsNullOrWhiteSpace(candidate.DriveLetter))
                        .ThenBy(candidate => candidate.DriveLetter, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(candidate => candidate.DeviceId, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(candidate => candidate.VolumeName, StringComparer.OrdinalIgnoreCase)
                        .ThenBy(candidate => candidate.SerialNumber, StringComparer.OrdinalIgnoreCase)
                        .FirstOrDefault();

                    return bestCandidate?.SerialNumber;
                }
                catch (ManagementException)
                {
                    return null;
                }
            },
            cancellationToken);
    }

    private static Task<string?> RunWmiTaskAsync(Func<string?> action, CancellationToken cancellationToken)
    {
        // When the token is already cancelled, Register below runs its callback at once and
        // cancels the task, so this null result is then ignored by TrySetResult.
        var runAction = () => cancellationToken.IsCancellationRequested ? null : action();

        // Continuations run asynchronously, so awaiting code does not resume on the worker thread
        // or inside the cancellation callback.
        var completionSource = new TaskCompletionSource<string?>(TaskCreationOptions.RunContinuationsAsynchronously);
        // Cancellation completes the task without stopping the thread; the query keeps running,
        // and its later result or exception is discarded because the task is already finished.
        cancellationToken.Register(() => completionSource.TrySetCanceled(cancellationToken));

        var thread = new Thread(() =>
        {
            try
            {
                completionSource.TrySetResult(runAction());
            }
            catch (Exception exception)
            {
                completionSource.TrySetException(exception);
            }
        })
        {
            // As a background thread it does not keep the process alive if a query hangs at
            // shutdown.
            IsBackground = true,
            Name = "DorvoZa-WindowsHardwareId"
        };

        thread.Start();

        return completionSource.Task;
    }

    // ── Generic hardware I/O helpers used across the platform-hardware partials.
    private async Task<(string Whole, string? Part)?> TryParsePartitionFingerprintAsync(string? pathValue, CancellationToken cancellationToken = default)
    {
        var normalized = NormalizeStrongHardwareIdentifier(pathValue);
        if (string.IsNullOrWhiteSpace(normalized))
        {
            return null;
        }

        var partPath = normalized;
        const string whole = "whole";

        // For input sda1 the file /sys/class/block/sda1/whole is read; if it holds sda the result
        // is (sda, sda1), and if it is blank or missing the result is null.
        var wholeSegment = await TryReadSysfsTextAsync($"/sys/class/block/{partPath}/{whole}", cancellationToken);
        var wholeName = NormalizeStrongHardwareIdentifier(wholeSegment);
        return string.IsNullOrWhiteSpace(wholeName) ? null : (wholeName, partPath);
    }

    private async Task<string?> TryReadSysfsTextAsync(string path, CancellationToken cancellationToken)
    {
        var normalizedPath = NormalizePath(path);
        return string.IsNullOrWhiteSpace(normalizedPath) ? null : await ReadTextAsync(normalizedPath, cancellationToken);
    }

    /// <summary>
    /// Follows symlinks from path, at most maxSteps times, until it reaches a directory with a
    /// non-blank whole file. The result pairs that name with the leaf name of the directory, or
    /// gives null after the step limit or when a link cannot be followed.
    /// </summary>
    private async Task<(string Whole, string? Part)?> TryReadCanonicalizedSymlinkPathAsync(string path, int maxSteps = 12, CancellationToken cancellationToken = default)
    {
        var current = NormalizePath(path);
        if (current is null)
        {
            return null;
        }

        const string whole = "whole";

        for (var steps = 0; steps < maxSteps; steps++)
        {
            var wholeSegment = await TryReadSysfsTextAsync(Path.Combine(current, whole), cancellationToken);
            var wholeName = NormalizeStrongHardwareIdentifier(wholeSegment);
            if (!string.IsNullOrWhiteSpace(wholeName))
            {
                var leaf = Path.GetFileName(current);
                var partName = NormalizeStrongHardwareIdentifier(leaf);
                // For example, when whole contains sda, the path …/sda1 gives (sda, sda1) and
                // …/sda gives (sda, null).
                return (wholeName, string.Equals(wholeName, partName, StringComparison.OrdinalIgnoreCase) ? null : partName);
            }

            var fileInfo = new FileInfo(current);
            // When no usable link target comes back, the walk ends with null.
            var target = NormalizePath(fileInfo.LinkTarget);
            if(target is null)
            {
                return null;
            }

            var root = fileInfo.Directory?.FullName;
            if(root is null) {
                return null;
            }

            // The target is rebuilt segment by segment from the link's directory, skipping "." and
            // moving up one level for "..". For example, target ../../devices/x from /a/b/link
            // gives /devices/x.
            current = target.Split([Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar],
                    StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .Where(x => x != ".")
                .Aggregate(File.Exists(root)
                        ? Directory.GetParent(root)!.FullName
                        : root,
                    (arg1,arg2) => (arg2 == ".." ? Path.GetDirectoryName(arg1) : Path.Combine(arg1, arg2))!);
        }

        return null;
    }

    private static string? NormalizeStrongHardwareIdentifier(string? value)
    {
        value = value?.Trim();
        // Null, empty or whitespace-only input gives null; any other value is trimmed and passed
        // to NormalizeTrustedDeviceId.
        return string.IsNullOrWhiteSpace(value) ? null : NormalizeTrustedDeviceId(value);
    }
}
