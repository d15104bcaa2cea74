/*
 * Lists the address file of each interface directly under /sys/class/net and reads and normalizes
 * each into lowercase colon-separated form, dropping blank and all-zero values. It then removes
 * duplicates case-insensitively and sorts ascending before handing the sequence to
 * TryGetFirstUsableMacAddress. Hosts without /sys/class/net give null.
 */
namespace DorvoZa.Identity;

public partial class AccountService
{
    private async Task<string?> TryScanHardwarePathsAsync(CancellationToken cancellationToken) =>
        !Directory.Exists("/sys/class/net") ? null :
        TryGetFirstUsableMacAddress(Directory
            .EnumerateFiles("/sys/class/net", "address", new EnumerationOptions { RecurseSubdirectories = true, MaxRecursionDepth = 1 })
            .Where(x => !string.IsNullOrWhiteSpace(x))
            .Select(path => TryReadTextAsync(path, cancellationToken).Result)
            .Select(NormalizeStrongHardwareIdentifier)
            .Where(x => x is not null)
            .Select(x => NormalizeMacAddress(x!))
            .Where(x => x is not null)
            .Distinct(StringComparer.OrdinalIgnoreCase)
            .OrderBy(x => x, StringComparer.OrdinalIgnoreCase)
            .Select(CanonicalizeMacAddress));
}
