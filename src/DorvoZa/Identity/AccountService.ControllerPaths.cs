/*
 * Gathers two candidate network adapter MAC addresses into one snapshot for the trusted-device id
 * resolver. One address comes from the Windows adapter query and one from Linux command-line
 * tools. Both reads run one after the other, and either may yield null, so the snapshot can hold
 * zero, one or two values.
 */
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.HttpOverrides;
using Microsoft.Extensions.Primitives;
using DorvoZa.Identity.Controllers;
using DorvoZa.Identity.Helpers.FilterHelpers.BaseFilters;
using DorvoZa.Identity.Helpers.FilterHelpers.Filters;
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
using NetSparkle;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Authentication.ExtendedProtection;

namespace DorvoZa.Identity;

public partial class AccountService
{
    /// <summary>
    /// PreferredMacFile holds the Windows-sourced address and FallbackMacFile the Linux-sourced
    /// one. The caller tries the first before its sysfs scan and the second only after that scan
    /// finds nothing.
    /// </summary>
    private sealed record ControllerPathsSnapshot(string? PreferredMacFile, string? FallbackMacFile);

    private async Task<ControllerPathsSnapshot?> TryReadControllerPathsCandidateAsync(CancellationToken cancellationToken)
    {
        var preferredMacFile = await TryReadWindowsNetworkAdapterMacAddressAsync(cancellationToken);
        var fallbackMacFile = await TryReadLinuxNetworkAdapterMacAddressAsync(cancellationToken);
        return new ControllerPathsSnapshot(preferredMacFile, fallbackMacFile);
    }
}
