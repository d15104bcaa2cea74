/*
 * Core of the account service: it owns the Sparkle updater instance and a case-insensitive
 * dictionary of trusted-device records, and it reports readiness by whether the updater exists.
 * The constructor creates the state directories and the enable barrier. WaitForReadyAsync waits on
 * updater setup, and Dispose stops the updater loop under the same lock that IsReady reads.
 */
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using DorvoZa.Identity.Controllers;
using DorvoZa.Identity.Helpers.FilterHelpers.BaseFilters;
using DorvoZa.Identity.Helpers.FilterHelpers.Filters;
using DorvoZa.Identity.Helpers.TokenHelpers;
using Duende.IdentityModel;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Primitives;
using NetSparkle;

namespace DorvoZa.Identity;

public partial class AccountService : IWaitableAppServices
{
    private readonly object _sparkleLock = new();
    private readonly object _enableSparkleLock = new();
    private readonly SemaphoreSlim _setupSparkleSemaphore = new(1, 1);
    private Sparkle? _sparkle;
    private TaskCompletionSource _sparkleEnableBarrier;
    private readonly ConcurrentDictionary<string, TrustedDeviceRecord> _trustedDevices = new(StringComparer.OrdinalIgnoreCase);

/// <summary>
/// Matches volume names that are exactly BB_ followed by one or more digits.
/// </summary>
[GeneratedRegex(@"^BB_\d+$")]
private static partial Regex WindowsPartitionSerialVolumeIdRegex();
/// <summary>
/// Matches an lsblk line as a kernel name, a dorvoza-&lt;digits&gt; label and an optional * marker;
/// group 1 is the name and group 2 the marker, as in "sda2 dorvoza-7 *".
/// </summary>
[GeneratedRegex(@"^(\S+)\s+dorvoza-\d+(?:\s+(\*))?\s*$")]
private static partial Regex LinuxPartitionSerialLabelRegex();

    public AccountService()
    {
        EnsureStateDirectoriesExist();
        _sparkleEnableBarrier = CreateSparkleEnableBarrier();
    }

    public bool IsReady()
    {
        lock (_sparkleLock)
        {
            return _sparkle is not null;
        }
    }

    public async Task WaitForReadyAsync(CancellationToken cancellationToken = default)
    {
        await SetupSparkleAsync(cancellationToken);
    }

    public void Dispose()
    {
        lock (_sparkleLock)
        {
            // Clearing the field under the lock makes IsReady report false as soon as the loop is
            // stopped.
            _sparkle?.StopLoop();
            _sparkle = null;
        }
    }
}
