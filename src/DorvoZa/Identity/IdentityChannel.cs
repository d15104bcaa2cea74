/*
 * Supplies identity-channel frame limits for each message kind, and reads and writes strings as a
 * 16-bit length followed by 1 to 2048 UTF-8 bytes.
 */
using System.IO;

namespace DorvoZa.Identity;

internal sealed partial class IdentityChannel
{
	private Stream input;
	private Stream output;
	private ulong epoch;
	private byte[] nonce;
	private readonly SemaphoreSlim writeGate;
	public const int MaximumPayload = 8192;
	internal const ushort RememberedLoginCommand = 11;
	public IdentityChannel(Stream input, Stream output, ulong epoch, byte[] nonce)
	{
		this.input = input; this.output = output; this.epoch = epoch; this.nonce = nonce;
		writeGate = new SemaphoreSlim(1, 1);
	}
	/// <summary>
	/// For example, kind 9 gets 16404 when FrameLimit returns zero, and any kind not in the table
	/// gets MaximumPayload, 8192.
	/// </summary>
	internal static int Limit(ushort kind)
	{
		// A non-zero limit from SignedAuthorityProtocol takes precedence over the table below.
		var limit = SignedAuthorityProtocol.FrameLimit(kind);
		if (limit != 0) return limit;
		return kind switch
		{
			AssetWire.CatalogCommand or AssetWire.KeyCommand => 4122,
			9 => 16404,
			10 => 4096,
			111 => 620,
			AssetWire.CatalogReply => 32768,
			AssetWire.KeyReply => 16384,
			121 => 196608,
			_ => MaximumPayload,
		};
	}
	public static string Text(BinaryReader reader, int maximum = 2048)
	{
		var length = reader.ReadUInt16();
		if (length == 0 || length > maximum) throw new InvalidDataException();
		var bytes = reader.ReadBytes(length);
		// ReadBytes returns fewer bytes at end of stream, so a truncated string is rejected here.
		if (bytes.Length != length) throw new InvalidDataException();
		return OrdinaryAuthorityWire.StrictUtf8.GetString(bytes);
	}
	public static void Text(BinaryWriter writer, string text)
	{
		var bytes = OrdinaryAuthorityWire.StrictUtf8.GetBytes(text);
		// The writer always enforces 2048, the reader's default, so an empty or longer string
		// throws before anything is written.
		if (bytes.Length is > 2048 or 0) throw new InvalidDataException();
		writer.Write((ushort)bytes.Length);
		writer.Write(bytes);
	}
}
