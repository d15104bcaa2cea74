using System.Collections.Frozen;
using System.Net;
using System.Security.Cryptography;
using System.Text.Json;

namespace DorvoZa.Credential
{
    /// <summary>A signed-in identity that does not bind to the deployment's issuer and subject.</summary>
    internal sealed class IdentityAuthorityException : Exception;
}

namespace DorvoZa.Identity
{
    /// <summary>
    /// Where a signed-authority request or reply is read field by field: after the checks that need
    /// no layout, the readers end in this exception.
    /// </summary>
    internal static class SignedAuthorityFormat
    {
        internal static NotSupportedException Absent(string what) =>
            new("The signed-authority " + what + " format is not part of this project.");
    }

    internal sealed partial record SignedAuthorityResponse
    {
        /// <summary>
        /// A reply is at least its header and at most the purpose's HTTP limit; past that, its
        /// signature and fields would be read.
        /// </summary>
        internal static SignedAuthorityResponse Parse(byte[] reply, HttpStatusCode status,
            SignedAuthorityPurpose purpose, IdentityDeployment deployment, string binding,
            DateTimeOffset? date = null, bool assetTarget = false, IdentityJourney? journey = null)
        {
            if (reply.Length < OrdinaryAuthorityMessage.HeaderBytes || reply.Length > SignedAuthorityProtocol.HttpLimit(purpose))
                throw new OrdinaryWireException();
            throw SignedAuthorityFormat.Absent("reply");
        }
    }

    internal sealed record AssetKeysetReply(byte[] Canonical, SignedAuthorityResponse Signed)
    {
        internal static AssetKeysetReply Parse(SignedAuthorityResponse signed, IdentityDeployment deployment,
            ulong context = 0, ulong sequence = 0, byte[]? nonce = null)
        {
            if (signed.Purpose != SignedAuthorityPurpose.AssetKeyset) throw new OrdinaryWireException();
            throw SignedAuthorityFormat.Absent("asset keyset");
        }
    }

    internal static class AssetMasterResponse
    {
        internal static byte[] Parse(SignedAuthorityResponse signed, IdentityDeployment deployment,
            ulong context, ulong sequence, byte[] nonce)
        {
            if (signed.Purpose != SignedAuthorityPurpose.Asset) throw new OrdinaryWireException();
            throw SignedAuthorityFormat.Absent("asset master reply");
        }
    }

    internal static class AssetCanonicalRequest
    {
        /// <summary>0 for a request that may be sent; the body must be one strict JSON object.</summary>
        internal static int Validate(ReadOnlyMemory<byte> canonical, string binding, bool ordinaryControl = false)
        {
            if (string.IsNullOrEmpty(binding)) throw new OrdinaryDecisionFailureException(250);
            using var document = AssetWire.Document(canonical, OrdinaryAuthorityMessage.MaximumBytes);
            throw SignedAuthorityFormat.Absent(ordinaryControl ? "control request" : "asset request");
        }
    }

    internal static class DecisionCanonicalRequest
    {
        internal static int Validate(ReadOnlyMemory<byte> canonical, string binding)
        {
            if (string.IsNullOrEmpty(binding)) throw new OrdinaryDecisionFailureException(250);
            using var document = AssetWire.Document(canonical, OrdinaryAuthorityMessage.MaximumBytes);
            throw SignedAuthorityFormat.Absent("decision request");
        }
    }

    /// <summary>
    /// The asset keyset is promoted once per process: the first one is taken, and later only the
    /// same bytes are accepted.
    /// </summary>
    internal static class AssetProtection
    {
        private static byte[]? promoted;

        internal static bool PromoteOnce(byte[] canonical)
        {
            var digest = SHA256.HashData(canonical);
            var current = Interlocked.CompareExchange(ref promoted, digest, null);
            return current is null || CryptographicOperations.FixedTimeEquals(current, digest);
        }
    }

    internal sealed record PurposeLimit(int DeadlineMilliseconds);

#pragma warning disable CS8981
    internal static class protocol
#pragma warning restore CS8981
    {
        /// <summary>The work deadline of each signed purpose: 3000 ms each.</summary>
        internal static readonly FrozenDictionary<ushort, PurposeLimit> PurposeLimits =
            Enum.GetValues<SignedAuthorityPurpose>().ToFrozenDictionary(p => (ushort)p, _ => new PurposeLimit(3000));
    }

    internal static partial class AssetWire
    {
        /// <summary>
        /// One JSON document of 1 to maximum bytes: no comments or trailing commas, no duplicate
        /// names, strict UTF-8, integers only up to 2^53 - 1.
        /// </summary>
        internal static JsonDocument Document(ReadOnlyMemory<byte> bytes, int maximum)
        {
            if (bytes.Length is 0 || bytes.Length > maximum) throw new InvalidDataException();
            JsonDocument document;
            try { document = JsonDocument.Parse(bytes, new JsonDocumentOptions { MaxDepth = 16 }); }
            catch (JsonException) { throw new InvalidDataException(); }
            try { ValidateTokens(document.RootElement); }
            catch (Exception) { document.Dispose(); throw new InvalidDataException(); }
            return document;
        }

        /// <summary>An object with exactly the given member names.</summary>
        internal static void Closed(JsonElement value, string[] names)
        {
            if (value.ValueKind != JsonValueKind.Object) throw new InvalidDataException();
            var count = 0;
            foreach (var item in value.EnumerateObject())
            {
                if (Array.IndexOf(names, item.Name) < 0) throw new InvalidDataException();
                count++;
            }
            if (count != names.Length) throw new InvalidDataException();
        }

        /// <summary>A plain integer from 0 (from 1 when positive) to 2^53 - 1.</summary>
        internal static ulong Number(JsonElement value, bool positive)
        {
            if (value.ValueKind != JsonValueKind.Number || !value.TryGetUInt64(out var number)
                || number > OrdinaryAuthorityWire.MaximumInteger || positive && number == 0
                || value.GetRawText().AsSpan().IndexOfAny('.', 'e', 'E') >= 0)
                throw new InvalidDataException();
            return number;
        }
    }
}
