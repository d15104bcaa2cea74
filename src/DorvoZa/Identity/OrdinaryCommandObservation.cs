using System.Buffers.Binary;

namespace DorvoZa.Identity;

internal sealed partial class OrdinaryCommandObservation
{
    internal const int RecordBytes = 32;

    /// <summary>
    /// Seals the observation and returns its record (sent as frame kind 196), little-endian:
    /// command, stage, phase, failure, refresh state, flags, requests, remaining and required
    /// token milliseconds, refresh and operation HTTP status, refresh and total milliseconds.
    /// An observation is finished once; a finished one gives null.
    /// </summary>
    internal byte[]? Finish(IdentityStage stage)
    {
        if (_sealed) return null;
        _sealed = true;
        var record = new byte[RecordBytes];
        var span = record.AsSpan();
        BinaryPrimitives.WriteUInt16LittleEndian(span, _command);
        span[2] = (byte)stage;
        span[3] = _phase;
        span[4] = _failure;
        span[5] = _refreshState;
        BinaryPrimitives.WriteUInt16LittleEndian(span[6..], _flags);
        BinaryPrimitives.WriteUInt32LittleEndian(span[8..], _requests);
        BinaryPrimitives.WriteUInt32LittleEndian(span[12..], _remaining);
        BinaryPrimitives.WriteUInt32LittleEndian(span[16..], _required);
        BinaryPrimitives.WriteUInt16LittleEndian(span[20..], _refreshHttp);
        BinaryPrimitives.WriteUInt16LittleEndian(span[22..], _operationHttp);
        BinaryPrimitives.WriteUInt32LittleEndian(span[24..], _refreshElapsed);
        BinaryPrimitives.WriteUInt32LittleEndian(span[28..], Elapsed(_started));
        return record;
    }
}
