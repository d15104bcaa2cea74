/*
 * Holds the constants and small pure mappings the identity helper uses. It defines stage and
 * failure codes that Main passes to the journey when it records a drop, and the ordered phases of
 * an asset response. It also maps each signed-authority purpose to its HTTP path and back, with a
 * body cap per purpose and a pipe-frame cap per frame kind. GenericError screens error bodies, and
 * AssetManifest names the frame kinds for the keyset exchange.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Frozen;
using System.Collections.Immutable;
using System.IO;
using System.IO.Compression;
using System.IO.Pipes;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security.Principal;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.Jwk;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.DPoP;
using Duende.IdentityModel.OidcClient.Results;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity;

/// <summary>
/// Byte-backed stage codes that the journey receives through Enter and Drop; Main reports Listener
/// for cancellations and transport failures that have no more specific stage.
/// </summary>
internal enum IdentityStage : byte
{
    None,
    Listener,
    Prepare,
    Browser,
    Callback,
    ProcessResponse,
    Identity,
    Access,
    Custody,
    Complete,
    Restore,
    Refresh,
    Revocation,
    BrowserWait,
    ClientCallback,
    RefreshProof,
    IdentityValidation,
    ProviderMetadata,
    DecisionReply,
}

/// <summary>
/// Main gives three of these values special treatment. Cancelled and Timeout keep the exception's
/// exit code, and RefreshRejected selects a dedicated reply frame.
/// </summary>
internal enum IdentityFailure : byte
{
    None,
    Invalid,
    Transport,
    Cancelled,
    Timeout,
    RefreshRejected,
    TokenFormat,
    SigningKey,
    TokenSignature,
    TokenAlgorithm,
    TokenIssuer,
    TokenAudience,
    TokenLifetime,
    TokenSubject,
    SubjectMismatch,
    Nonce,
    ConfirmationMissing,
    ConfirmationShape,
    ConfirmationMismatch,
    MetadataUnavailable,
    MetadataIssuer,
    TokenSize,
    IdentityProtocol,
    AccessValidation,
    TokenInvalid,
}

/// <summary>
/// The values start at 5 and rise in declaration order. Main tests Phase &gt;= BodyLimit, so
/// reordering or renumbering changes which phases (BodyLimit through HttpAccepted) fall into that
/// check.
/// </summary>
internal enum AssetResponsePhase : byte
{
    Headers = 5,
    Redirect = 6,
    Encoding = 7,
    DeclaredLength = 8,
    ReadBody = 9,
    BodyLimit = 10,
    Trailers = 11,
    ContentType = 12,
    BoundedResponse = 13,
    HttpAccepted = 14,
}

/// <summary>
/// Main records NotAttempted for cancelled failures and Unavailable for all other managed failures.
/// </summary>
internal enum IdentityRevocationState : byte
{
    NotAttempted,
    Acknowledged,
    Unavailable,
}

internal static class SignedAuthorityProtocol
{
    internal const string Policy = "ordinary-03-signed-strict";
    internal const string KeysetUrl =
        "https://www.vendor.example/.well-known/dorvoza/authority-keyset-v1.jws";
    internal const ushort KeysetCommand = 13;
    internal const ushort KeysetReply = 113;

    /// <summary>
    /// Byte caps on HTTP bodies per purpose; any purpose not listed falls back to 12 KiB. For
    /// example, Catalog gives 44 * 1024 = 45056 bytes.
    /// </summary>
    internal static int HttpLimit(SignedAuthorityPurpose p)
    => p switch
    {
        SignedAuthorityPurpose.Decision or SignedAuthorityPurpose.Control => 12 * 1024,
        SignedAuthorityPurpose.Catalog => 44 * 1024,
        SignedAuthorityPurpose.Keys => 24 * 1024,
        _ => 12 * 1024,
    };

    /// <summary>
    /// The three larger caps are each the matching HttpLimit plus 60 bytes, for example 12348 =
    /// 12288 + 60 for kinds 103, 112 and 113. KeysetCommand (13) gets 24 bytes, and any other kind
    /// yields 0.
    /// </summary>
    internal static int FrameLimit(ushort kind)
    => kind switch
    {
        103 or 112 or 113 => 12348,
        107 => 45116,
        108 => 24636,
        13 => 24,
        _ => 0,
    };

    /// <summary>
    /// Path and Purpose are inverses for Decision through Keys only. Keyset, Asset and AssetKeyset
    /// have no path and throw InvalidDataException.
    /// </summary>
    internal static string Path(SignedAuthorityPurpose p)
    => p switch
    {
        SignedAuthorityPurpose.Decision => "/client/authority/decision",
        SignedAuthorityPurpose.Control => "/client/authority/control",
        SignedAuthorityPurpose.Catalog => "/client/assets/catalog",
        SignedAuthorityPurpose.Keys => "/client/assets/keys",
        _ => throw new InvalidDataException(),
    };

    internal static SignedAuthorityPurpose Purpose(string path)
    => path switch
    {
        "/client/authority/decision" => SignedAuthorityPurpose.Decision,
        "/client/authority/control" => SignedAuthorityPurpose.Control,
        "/client/assets/catalog" => SignedAuthorityPurpose.Catalog,
        "/client/assets/keys" => SignedAuthorityPurpose.Keys,
        _ => throw new InvalidDataException(),
    };

    /// <summary>
    /// Returns normally only for a 404 whose body is 1 to 4096 bytes and whose first non-whitespace
    /// byte is not '{'. Any other status or size throws HttpRequestException.
    /// </summary>
    internal static void GenericError(ReadOnlyMemory<byte> bytes, HttpStatusCode status)
    {
        if (status != HttpStatusCode.NotFound || bytes.Length is <= 0 or > 4096)
            throw new HttpRequestException();
        var errorSpan = bytes.Span;
        // Skips space, tab, LF and CR to find the first real byte. A body of "  {...}" throws,
        // while a plain-text body or an all-whitespace body (first = -1) passes.
        _ = errorSpan.IndexOfAnyExcept(stackalloc byte[] { 32, 9, 10, 13 }) is var first && first >= 0
            && errorSpan[first] is (byte)'{'
            ? throw new HttpRequestException()
            : errorSpan;
    }
}

internal static class AssetManifest
{
    internal const ushort Command = 9;
    internal const ushort Reply = 109;
}
