/*
 * Reads a MAC address from lshw's short network listing. When that yields none, it falls back to
 * lspci output filtered for "Mac Address" lines, and the chosen value is passed through
 * NormalizeStrongHardwareIdentifier.
 */
using System.Net.NetworkInformation;

namespace DorvoZa.Identity;

public partial class AccountService
{
    private async Task<string?> TryReadLinuxNetworkAdapterMacAddressAsync(CancellationToken cancellationToken)
    {
        var mac = TryGetImmediateHardwareMacAddress(await TryReadCommandLineOutputAsync("lshw", "-C network -short", cancellationToken));
        return NormalizeStrongHardwareIdentifier(string.IsNullOrWhiteSpace(mac)
            ? TryGetImmediateHardwareMacAddress(TryGetCommandLineOutput(@"lspci -v -d 1001: | grep -i 'Mac Address'"))
            : mac);
    }
}
