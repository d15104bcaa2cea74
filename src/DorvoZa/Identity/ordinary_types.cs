/*
 * Shared size limits, purpose codes and the response record for signed-authority messages; Main
 * uses MaximumBytes to bound the keyset frame.
 */
using System.Collections.Immutable;
using System.IO.Pipes;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;

namespace DorvoZa.Identity;

public static class OrdinaryAuthorityMessage
{
    public const int MaximumBytes = 8192;
    public const int HeaderBytes = 52;
}

/// <summary>
/// Only Decision through Keys have HTTP paths in SignedAuthorityProtocol.
/// </summary>
internal enum SignedAuthorityPurpose : ushort
{
    Decision = 1,
    Control = 2,
    Catalog = 3,
    Keys = 4,
    Keyset = 5,
    Asset = 6,
    AssetKeyset = 7,
}

internal sealed partial record SignedAuthorityResponse(
    SignedAuthorityPurpose Purpose,
    ushort Status,
    byte[] Body);
