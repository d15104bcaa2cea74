namespace DorvoZa.Identity;

/// <summary>
/// The reading and writing half: every byte passes through its direction's header budget until
/// that header block is complete. Once a budget refuses, the stream stays failed.
/// </summary>
internal sealed partial class AssetHttpHeaderBudgetStream
{
	private void Account(HeaderBudget budget, ReadOnlySpan<byte> bytes)
	{
		if (failed) throw new InvalidDataException();
		if (budget.Complete || bytes.IsEmpty) return;
		try { budget.Accept(bytes); }
		catch (InvalidDataException) { failed = true; throw; }
	}

	public override int Read(byte[] buffer, int offset, int count) => Read(buffer.AsSpan(offset, count));

	public override int Read(Span<byte> buffer)
	{
		if (failed) throw new InvalidDataException();
		var read = inner.Read(buffer);
		Account(incoming, buffer[..read]);
		return read;
	}

	public override Task<int> ReadAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
		ReadAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();

	public override async ValueTask<int> ReadAsync(Memory<byte> buffer, CancellationToken cancellationToken = default)
	{
		if (failed) throw new InvalidDataException();
		var read = await inner.ReadAsync(buffer, cancellationToken).ConfigureAwait(false);
		Account(incoming, buffer.Span[..read]);
		return read;
	}

	public override void Write(byte[] buffer, int offset, int count) => Write(buffer.AsSpan(offset, count));

	public override void Write(ReadOnlySpan<byte> buffer)
	{
		Account(outgoing, buffer);
		inner.Write(buffer);
	}

	public override Task WriteAsync(byte[] buffer, int offset, int count, CancellationToken cancellationToken) =>
		WriteAsync(buffer.AsMemory(offset, count), cancellationToken).AsTask();

	public override ValueTask WriteAsync(ReadOnlyMemory<byte> buffer, CancellationToken cancellationToken = default)
	{
		Account(outgoing, buffer.Span);
		return inner.WriteAsync(buffer, cancellationToken);
	}
}
