using System.Buffers.Binary;
using System.IO;

namespace DorvoZa.Identity;

/// <summary>
/// Framing over one duplex stream: each frame is its 16-bit kind and 32-bit body length (both
/// little-endian, as the channel's text fields) followed by the body, at most Limit(kind) bytes.
/// Writes are serialised by the write gate; one reader reads at a time.
/// </summary>
internal sealed partial class IdentityChannel : IDisposable
{
	private const int FrameHeader = 6;
	private readonly CancellationToken lifetime;

	public IdentityChannel(Stream stream, CancellationToken lifetime) : this(stream, stream, 0, [])
	{
		this.lifetime = lifetime;
	}

	internal static byte[] Frame(ushort kind, ReadOnlySpan<byte> body)
	{
		if (body.Length > Limit(kind)) throw new InvalidDataException();
		var frame = new byte[FrameHeader + body.Length];
		BinaryPrimitives.WriteUInt16LittleEndian(frame, kind);
		BinaryPrimitives.WriteUInt32LittleEndian(frame.AsSpan(2), (uint)body.Length);
		body.CopyTo(frame.AsSpan(FrameHeader));
		return frame;
	}

	public ValueTask WriteAsync(ushort kind, CancellationToken cancel) => WriteAsync(kind, ReadOnlyMemory<byte>.Empty, cancel);

	public ValueTask WriteAsync(ushort kind, ReadOnlyMemory<byte> body, CancellationToken cancel) =>
		WriteFrameAsync(Frame(kind, body.Span), cancel);

	/// <summary>Writes a frame that is already encoded; its header must match its body.</summary>
	public ValueTask WriteAsync(ReadOnlyMemory<byte> frame)
	{
		if (frame.Length < FrameHeader
			|| BinaryPrimitives.ReadUInt32LittleEndian(frame.Span[2..]) != frame.Length - FrameHeader
			|| frame.Length - FrameHeader > Limit(BinaryPrimitives.ReadUInt16LittleEndian(frame.Span)))
			throw new InvalidDataException();
		return WriteFrameAsync(frame, lifetime);
	}

	public Task SendAsync(ushort kind, byte[] body) => WriteAsync(kind, body, lifetime).AsTask();

	private async ValueTask WriteFrameAsync(ReadOnlyMemory<byte> frame, CancellationToken cancel)
	{
		await writeGate.WaitAsync(cancel).ConfigureAwait(false);
		try
		{
			await output.WriteAsync(frame, cancel).ConfigureAwait(false);
			await output.FlushAsync(cancel).ConfigureAwait(false);
		}
		finally { writeGate.Release(); }
	}

	/// <summary>
	/// Reads one whole frame. A stream that ends inside a frame, or a body over the kind's limit,
	/// is refused before the body is read.
	/// </summary>
	public async ValueTask<(ushort Kind, ReadOnlyMemory<byte> Body)> ReadAsync(CancellationToken cancel)
	{
		var header = new byte[FrameHeader];
		await input.ReadExactlyAsync(header, cancel).ConfigureAwait(false);
		var kind = BinaryPrimitives.ReadUInt16LittleEndian(header);
		var length = BinaryPrimitives.ReadUInt32LittleEndian(header.AsSpan(2));
		if (length > (uint)Limit(kind)) throw new InvalidDataException();
		var body = new byte[length];
		await input.ReadExactlyAsync(body, cancel).ConfigureAwait(false);
		return (kind, body);
	}

	/// <summary>
	/// Sends a step-up command and waits for its reply (the command plus 100) carrying one byte:
	/// 1 grants, 0 refuses; any other reply is malformed.
	/// </summary>
	public async Task<bool> ReadyStepUp(ushort command, ReadOnlyMemory<byte> body, CancellationToken cancel)
	{
		await WriteAsync(command, body, cancel).ConfigureAwait(false);
		var (reply, answer) = await ReadAsync(cancel).ConfigureAwait(false);
		if (reply != command + 100 || answer.Length != 1 || answer.Span[0] > 1) throw new InvalidDataException();
		return answer.Span[0] == 1;
	}

	/// <summary>The frame kind of the parent's account requests.</summary>
	public ushort Account() =>
		throw new NotSupportedException("The account request kind of the broker's parent protocol is not part of this project.");

	public void Dispose()
	{
		writeGate.Dispose();
		input.Dispose();
		if (!ReferenceEquals(input, output)) output.Dispose();
	}
}
