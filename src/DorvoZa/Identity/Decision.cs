/*
 * Exception types for identity failures. One marks that no stored credential exists. The other
 * carries a retry delay in milliseconds and a flag for transient network trouble, and has helpers
 * that derive both.
 */
namespace DorvoZa.Identity;

internal sealed class IdentityCredentialAbsentException : Exception;

internal sealed class OrdinaryDecisionFailureException(ulong retryAfterMs,
    bool transientNetwork = false) : Exception
{
    /// <summary>
    /// If the caller cancelled, the result is never transient. Otherwise it is transient for a
    /// network error or a timeout. The delay is always zero.
    /// </summary>
    internal static OrdinaryDecisionFailureException FromTransport(Exception error, CancellationToken caller) =>
        new(0, !caller.IsCancellationRequested
            && (IdentityHttpBoundary.IsTransientNetwork(error)
                || IdentityHttpBoundary.IsTimeout(error, caller)));
    public ulong RetryAfterMs { get; } = retryAfterMs;
    public bool TransientNetwork { get; } = transientNetwork;
    /// <summary>
    /// Example: a Retry-After delta of 45 s is clamped to 30000, a date 200 ms ahead is clamped to
    /// 1000, and no header gives 5000.
    /// </summary>
    internal static ulong RetryDelay(HttpResponseMessage response, DateTimeOffset receivedUtc)
    {
        if (response.Headers.RetryAfter?.Date is DateTimeOffset date)
            return (ulong)Math.Clamp((date - receivedUtc).TotalMilliseconds, 1000, 30000);
        if (response.Headers.RetryAfter?.Delta is TimeSpan delta)
            return (ulong)Math.Clamp(delta.TotalMilliseconds, 1000, 30000);
        return 5000;
    }
}
