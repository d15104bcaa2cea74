/*
 * Enforces HTTP/1.1 header limits on bytes passing through a wrapped stream, and checks JSON
 * fields of asset catalog and key messages. Each direction has its own HeaderBudget, which is fed
 * raw bytes, rebuilds one header line at a time and throws InvalidDataException on the first
 * malformed or oversized line. AssetWire turns JSON elements into checked strings, byte arrays and
 * asset lists, throwing the same exception on any mismatch.
 */
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Text.Json;

namespace DorvoZa.Identity;

internal sealed partial class AssetHttpHeaderBudgetStream(Stream inner) : Stream
{
	/// <summary>
	/// incoming is built with response set, so it expects a status line; outgoing accepts any
	/// non-empty request line.
	/// </summary>
	private readonly HeaderBudget incoming = new(true), outgoing = new(false);
	private bool failed;
	public override bool CanRead => inner.CanRead;
	public override bool CanWrite => inner.CanWrite;
	public override bool CanSeek => false;
	public override long Length => throw new NotSupportedException();
	public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
	public override void Flush() => inner.Flush();
	public override Task FlushAsync(CancellationToken cancellationToken) => inner.FlushAsync(cancellationToken);
	public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
	public override void SetLength(long value) => throw new NotSupportedException();
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			incoming.Clear(); outgoing.Clear(); inner.Dispose();
		}
		base.Dispose(disposing);
	}
	/// <summary>
	/// State persists across Accept calls, so a line may arrive split over several buffers; bytes
	/// after the final blank line are ignored.
	/// </summary>
	private sealed class HeaderBudget(bool response)
	{
		internal bool Complete { get; private set; }
		private readonly byte[] line = new byte[16382];
		private readonly HashSet<string> securityNames = new(StringComparer.OrdinalIgnoreCase);
		private int total, fields, lineBytes, dataBytes;
		private bool firstLine = true, cr, interim, contentLength, transferEncoding;
		internal void Accept(ReadOnlySpan<byte> bytes)
		{
			foreach (var value in bytes)
			{
				if (Complete) break;
				// total caps the whole section, interim 1xx blocks included, at 32768 bytes;
				// lineBytes also counts CR and LF, so a field line may hold 16382 data bytes, the
				// buffer size, plus CR LF to reach 16384.
				if (++total > 32768 || !firstLine && ++lineBytes > 16384) throw new InvalidDataException();
				// A CR must be followed immediately by LF, which ends the line; a bare CR, a bare
				// LF or a NUL throws.
				if (cr) { if (value != 10) throw new InvalidDataException(); EndLine(); cr = false; dataBytes = lineBytes = 0; continue; }
				if (value == 13) { cr = true; continue; }
				if (value == 0 || value == 10) throw new InvalidDataException();
				if (firstLine)
				{
					// Only the first 12 bytes of the start line are kept, enough for the version,
					// a space and a three-digit status.
					if (dataBytes < 12) line[dataBytes] = value;
				}
				else
				{
					// A field line starting with a space or tab, which is an obsolete folded
					// continuation, is rejected.
					if (dataBytes == line.Length || dataBytes == 0 && value is 9 or 32) throw new InvalidDataException();
					line[dataBytes] = value;
				}
				dataBytes++;
			}
		}
		private void EndLine()
		{
			if (firstLine)
			{
				if (response)
				{
					// The status code must run from 100 to 599 with 101 refused: HTTP/1.1 200 OK
					// passes, while HTTP/1.0 200 and HTTP/1.1 101 throw.
					if (dataBytes < 12 || !line.AsSpan(0, 9).SequenceEqual("HTTP/1.1 "u8) || line[9] is < 49 or > 53 || line[10] is < 48 or > 57 || line[11] is < 48 or > 57 || (line[9] == 49 && line[10] == 48 && line[11] == 49)) throw new InvalidDataException();
					interim = line[9] == 49;
				}
				else if (dataBytes == 0) throw new InvalidDataException();
				firstLine = false;
			}
			else if (dataBytes == 0)
			{
				// A blank line after a 1xx block restarts at a new status line with the per-block
				// flags and names cleared, while fields and total keep counting.
				if (interim) { firstLine = true; interim = contentLength = transferEncoding = false; securityNames.Clear(); }
				else Complete = true;
			}
			else
			{
				if (++fields > 64) throw new InvalidDataException();
				var raw = line.AsSpan(0, dataBytes);
				var colon = raw.IndexOf((byte)':');
				if (colon <= 0) throw new InvalidDataException();
				var nameBytes = raw[..colon];
				foreach (var symbol in nameBytes) if (symbol <= 32 || symbol >= 127) throw new InvalidDataException();
				var name = System.Text.Encoding.ASCII.GetString(raw[..colon]);
				// Names contained in AssetHttpBoundary.Singleton may appear only once per block,
				// compared case-insensitively.
				if (AssetHttpBoundary.Singleton.Contains(name))
				{
					if (!securityNames.Add(name)) throw new InvalidDataException();
				}
				contentLength |= name.Equals("Content-Length", StringComparison.OrdinalIgnoreCase);
				transferEncoding |= name.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase);
				// A block carrying both Content-Length and Transfer-Encoding is rejected,
				// whichever comes first.
				if (contentLength && transferEncoding) throw new InvalidDataException();
				var value = raw[(colon + 1)..];
				while (!value.IsEmpty && value[0] is 9 or 32) value = value[1..];
				while (!value.IsEmpty && value[^1] is 9 or 32) value = value[..^1];
				if (name.Equals("DPoP", StringComparison.OrdinalIgnoreCase) && value.Length > 8192 ||
					name.Equals("Authorization", StringComparison.OrdinalIgnoreCase) && value.Length > 16384) throw new InvalidDataException();
			}
			// The buffer is wiped after every line, so header values do not stay in memory.
			System.Security.Cryptography.CryptographicOperations.ZeroMemory(line);
		}
		internal void Clear() { System.Security.Cryptography.CryptographicOperations.ZeroMemory(line); securityNames.Clear(); }
	}
}

internal sealed class AssetAccessFailureException(bool denied, ulong retryAfterMs) : Exception { internal bool Denied { get; } = denied; internal ulong RetryAfterMs { get; } = retryAfterMs; }

internal static partial class AssetWire
{
	internal const ushort CatalogCommand = 7, KeyCommand = 8, CatalogReply = 107, KeyReply = 108;
	internal const int CatalogLimit = 32 * 1024, KeyLimit = 16 * 1024;
	internal static readonly string[] RequestFields, TextFields, NumberFields;
	/// <summary>
	/// Rejects duplicate property names at any depth, compared ordinally. It passes every name and
	/// string through StrictUtf8.GetByteCount, so any exception it raises rejects the document, and
	/// it hands numbers to Number.
	/// </summary>
	private static void ValidateTokens(JsonElement value)
	{
		if (value.ValueKind == JsonValueKind.Object)
		{
			var names = new HashSet<string>(StringComparer.Ordinal);
			foreach (var item in value.EnumerateObject()) { OrdinaryAuthorityWire.StrictUtf8.GetByteCount(item.Name); if (!names.Add(item.Name)) throw new InvalidDataException(); ValidateTokens(item.Value); }
		}
		else if (value.ValueKind == JsonValueKind.Array) foreach (var item in value.EnumerateArray()) ValidateTokens(item);
		else if (value.ValueKind == JsonValueKind.Number) Number(value, false);
		else if (value.ValueKind == JsonValueKind.String) OrdinaryAuthorityWire.StrictUtf8.GetByteCount(value.GetString()!);
	}
	internal static string Text(JsonElement value, int maximum = 64)
	{
		if (value.ValueKind != JsonValueKind.String) throw new InvalidDataException();
		var text = value.GetString()!;
		// maximum counts UTF-8 bytes, not characters.
		if (text.Length == 0 || OrdinaryAuthorityWire.StrictUtf8.GetByteCount(text) > maximum) throw new InvalidDataException();
		return text;
	}
	internal static bool Id(string s, int min = 1, int max = 64, string extra = "_-") => s.Length >= min && s.Length <= max && s.All(c => c is >= 'A' and <= 'Z' or >= 'a' and <= 'z' or >= '0' and <= '9' || extra.Contains(c));
	internal static bool Hex(string s, int length = 64) => s.Length == length && s.All(c => c is >= '0' and <= '9' || c is >= 'a' and <= 'f');
	internal static byte[] Base64(JsonElement value, int maximum, int exact = 0)
	{
		// The text limit is the padded Base64 length of maximum bytes, so maximum 32 gives
		// (34/3)*4 = 44 characters. The round-trip comparison then refuses whitespace and
		// non-canonical padding.
		var text = Text(value, checked(((maximum + 2) / 3) * 4)); byte[] bytes;
		try { bytes = Convert.FromBase64String(text); } catch (FormatException) { throw new InvalidDataException(); }
		if (bytes.Length == 0 || bytes.Length > maximum || exact != 0 && bytes.Length != exact || Convert.ToBase64String(bytes) != text) throw new InvalidDataException();
		return bytes;
	}
	internal static string[] Assets(JsonElement value)
	{
		if (value.ValueKind != JsonValueKind.Array || value.GetArrayLength() is < 1 or > 2) throw new InvalidDataException();
		// Each entry must be a string of at most 64 UTF-8 bytes, and a single entry may be either
		// profile.
		var assets = value.EnumerateArray().Select(v => Text(v)).ToArray();
		// Two assets are allowed only in the order tuner-core-profile then
		// voice-dorvoza-runtime-profile.
		if (assets.Any(v => v != "tuner-core-profile" && v != "voice-dorvoza-runtime-profile") || assets.Length == 2 && (assets[0] != "tuner-core-profile" || assets[1] != "voice-dorvoza-runtime-profile")) throw new InvalidDataException();
		return assets;
	}
	internal static void Error(ReadOnlyMemory<byte> bytes, bool rateLimited)
	{
		using var document = Document(bytes, 256);
		var root = document.RootElement;
		Closed(root, ["result", "code"]);
		// Succeeds only when result is denied and code is rate_limited if rateLimited is set, or
		// authorization_unavailable otherwise.
		if (Text(root.GetProperty("result")) != "denied" || Text(root.GetProperty("code")) != (rateLimited ? "rate_limited" : "authorization_unavailable")) throw new InvalidDataException();
	}
}
