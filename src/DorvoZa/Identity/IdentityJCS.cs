//+ifdef:desktop
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO.Pipes;
using System.Security.Cryptography;
using System.Text;
using System.Security.Principal;
using System.Text.Json;
using DorvoZa.Credential;

namespace DorvoZa.Identity;

public sealed class OrdinaryWireException : Exception
{
    public OrdinaryWireException() : base(
        "Identity response is malformed, stale, or not an ordinary request.")
    {
    }
}

public static class OrdinaryAuthorityWire
{
    public const ulong MaximumInteger = 9007199254740991UL;
    /// <summary>
    /// Writes no BOM and throws on invalid input, so Compute rejects strings such as one containing
    /// an unpaired surrogate.
    /// </summary>
    internal static readonly UTF8Encoding StrictUtf8 = new UTF8Encoding(false, true);
}

internal sealed partial class OrdinaryCommandObservation
{
    internal const ushort Kind = 196;

    private readonly long _started;
    private long _refreshStarted;
    private ushort _command;
    private uint _requests;
    private uint _remaining;
    private uint _required;
    private ushort _flags;
    private ushort _refreshHttp;
    private ushort _operationHttp;
    private byte _failure;
    private byte _phase;
    private byte _refreshState;
    private uint _refreshElapsed;
    private bool _sealed;
    private bool _tokenObserved;

    /// <summary>
    /// The start timestamp is fixed at construction.
    /// </summary>
    public OrdinaryCommandObservation(ushort command)
    {
        _command = command;
        _started = Stopwatch.GetTimestamp();
    }

    internal static bool Supports(ushort value) =>
        value is 2 or 3 or 6 or 7 or 8 or 10 or 11;

    internal static readonly HttpRequestOptionsKey<OrdinaryCommandObservation> Key = new(
        "DorvoZa.Local.CommandObservation");

    /// <summary>
    /// Clamps to the range 0 through uint.MaxValue. A token that expired 1500 ms ago records a
    /// remaining time of 0, not a wrapped value.
    /// </summary>
    private static uint Milliseconds(double value)
        => (uint)Math.Clamp(value, 0, uint.MaxValue);

    private static uint Elapsed(long start) =>
        Milliseconds(Stopwatch.GetElapsedTime(start).TotalMilliseconds);

    /// <summary>
    /// Only the first call records timings, but each unsealed call still moves the phase to 1. Flag
    /// 0x0002 marks that a token was observed, and 0x0001 that one existed. For example, a
    /// five-minute validity stores 300000 in _required.
    /// </summary>
    internal void Token(DateTimeOffset expiration, bool hasToken, TimeSpan validity)
    {
        if (_sealed)
            return;
        Phase(1);
        if (_tokenObserved)
            return;
        _tokenObserved = true;
        _required = Milliseconds(validity.TotalMilliseconds);
        _flags |= 0x0002;
        if (hasToken)
        {
            _flags |= 0x0001;
            _remaining = Milliseconds((expiration - DateTimeOffset.UtcNow).TotalMilliseconds);
        }
    }

    internal void RefreshStarted()
    {
        if (_sealed)
            return;
        _refreshStarted = Stopwatch.GetTimestamp();
        _refreshState = 1;
    }

    internal void RefreshCompleted()
    {
        if (_sealed)
            return;
        _refreshState = 3;
        _refreshElapsed = Elapsed(_refreshStarted);
    }

    /// <summary>
    /// Only a refresh in progress gets a failed state: 1 becomes 4 and 2 becomes 5. The failure is
    /// recorded in either case.
    /// </summary>
    internal void RefreshFailed(Exception error)
    {
        if (_sealed)
            return;
        if (_refreshState is 1 or 2)
        {
            _refreshState = _refreshState == 2 ? (byte)5 : (byte)4;
            _refreshElapsed = Elapsed(_refreshStarted);
        }
        Failed(error);
    }

    /// <summary>
    /// After the first failure the phase freezes, so it shows where the command stopped.
    /// </summary>
    internal void Phase(byte value)
    {
        if (!_sealed && _failure == 0)
            _phase = value;
    }

    /// <summary>
    /// The first classified failure wins, and later errors are ignored.
    /// </summary>
    internal void Failed(Exception error)
    {
        if (!_sealed && _failure == 0)
            _failure = (byte)IdentityJourney.Classify(error);
    }

    internal void Complete()
    {
        if (!_sealed && _failure == 0)
            _phase = 4;
    }

    /// <summary>
    /// Only an unsealed observation is stored in the request's options under Key, where Response
    /// finds it.
    /// </summary>
    internal static void Attach(
        HttpRequestMessage request, OrdinaryCommandObservation? value, bool token = false,
        bool selectedGet = false)
    {
        if (value is { _sealed: false })
            request.Options.Set(Key, value);
    }

    /// <summary>
    /// Counts each response and keeps the last status code. The checked arithmetic throws
    /// OverflowException rather than wrapping.
    /// </summary>
    internal static void Response(
        HttpRequestMessage request, HttpResponseMessage response, bool token = false)
    {
        if (request.Options.TryGetValue(Key, out var value))
        {
            if (!value._sealed)
            {
                value._requests = checked(value._requests + 1);
                value._operationHttp = checked((ushort)response.StatusCode);
                if (token)
                    value._refreshHttp = checked((ushort)response.StatusCode);
            }
        }
    }
}

internal static class NativeSessionBinding
{
    /// <summary>
    /// Requires iss, sub and sid as string properties. Issuer and subject must match ordinally, and
    /// sid must be 1 to 1024 characters. Any other case throws IdentityAuthorityException.
    /// </summary>
    internal static string FromValidatedPayload(
        JsonElement payload, IdentityDeployment deployment, string subject)
    {
        string Required(string name) =>
            payload.TryGetProperty(name, out var value) && value.ValueKind == JsonValueKind.String
                ? value.GetString()!
                : throw new IdentityAuthorityException();
        if (!string.Equals(Required("iss"), deployment.Issuer, StringComparison.Ordinal) ||
            !string.Equals(Required("sub"), subject, StringComparison.Ordinal) ||
            Required("sid").Length is 0 or > 1024)
            throw new IdentityAuthorityException();
        return Compute(deployment.Issuer, subject,
            Required("sid"), deployment.OrdinarySubject);
    }

    /// <summary>
    /// Hashes a fixed prefix line followed by each field as its decimal UTF-8 byte count, a colon,
    /// then the bytes. Length prefixes keep field boundaries unambiguous: "ab","c" encodes as
    /// 2:ab1:c, while "a","bc" encodes as 1:a2:bc. Each field must be 1 to 32768 bytes.
    /// </summary>
    internal static string Compute(
        string issuer, string subject, string sid, string key)
    {
        using MemoryStream value = new();
        value.Write("DORVOZA-ORDINARY-SESSION-04\n"u8);
        foreach (string raw in new[] { issuer, subject, sid, key })
        {
            byte[] utf8 = OrdinaryAuthorityWire.StrictUtf8.GetBytes(raw);
            if (utf8.Length is 0 or > 32768)
                throw new InvalidDataException();
            value.Write(Encoding.ASCII.GetBytes(
                utf8.Length.ToString(CultureInfo.InvariantCulture) + ":"));
            value.Write(utf8);
        }
        // GetBuffer can be longer than the written data, so only Length bytes are hashed. The
        // result is 64 lowercase hex characters.
        return Convert.ToHexStringLower(
            SHA256.HashData(value.GetBuffer().AsSpan(0, (int)value.Length)));
    }
}
//-ifdef:desktop
