/*
 * Tracks one refresh-token redemption. Handler callbacks record whether a non-read request was
 * sent and whether read-only requests failed, and RetainCustody uses those records to decide how a
 * failure surfaces.
 */
namespace DorvoZa.Identity;

internal sealed class RefreshAttempt(IdentityCredentialStore storage, StoredIdentity saved)
{
    private enum Progress { BeforeMutation, MutationPossible, ValidatedCustody }
    private volatile Progress progress;
    /// <summary>
    /// Volatile so flags written in handler callbacks are seen when read afterwards.
    /// </summary>
    private volatile bool readOnlyUnavailable, transientReadFailure;

    public void BeforeSend(HttpRequestMessage request, CancellationToken cancel)
    {
        // GET and HEAD change nothing. Any other method marks that server state may have changed,
        // then opens a refresh in storage.
        if (request.Method == HttpMethod.Get || request.Method == HttpMethod.Head) return;
        progress = Progress.MutationPossible;
        storage.BeginRefresh(saved, cancel);
    }

    public void ReadOnlyUnavailable(HttpRequestMessage request)
    {
        if (request.Method == HttpMethod.Get || request.Method == HttpMethod.Head)
            readOnlyUnavailable = true;
    }

    public void TransientReadFailure(HttpRequestMessage request)
    {
        if (request.Method == HttpMethod.Get || request.Method == HttpMethod.Head)
            transientReadFailure = true;
    }

    /// <summary>
    /// True only if the caller has not cancelled, no non-read request went out, and a read-only
    /// request hit a transient failure.
    /// </summary>
    public bool SafeRetry(CancellationToken caller) =>
        !caller.IsCancellationRequested && progress == Progress.BeforeMutation && transientReadFailure;

    public void Persisted() => progress = Progress.ValidatedCustody;

    public bool RetainCustody(Exception failure)
    {
        // True for any failure except an ordinary one with RetryAfterMs exactly 503000. For that
        // one it is true once custody is validated, storage's verdict after a non-read send, and
        // otherwise whether a read-only request was unavailable.
        return failure is not OrdinaryDecisionFailureException denied || denied.RetryAfterMs != 503000
            || progress switch {
                Progress.ValidatedCustody => true,
                Progress.MutationPossible => storage.ResolveRefresh(saved),
                _ => readOnlyUnavailable,
            };
    }
}
