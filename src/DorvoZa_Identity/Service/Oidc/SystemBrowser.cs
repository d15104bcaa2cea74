using Duende.IdentityModel.OidcClient.Browser;
using System.Diagnostics;

namespace DorvoZa_Identity.Service.Oidc
{
    /// <summary>
    /// Opens the sign-in page in the user's default browser and waits until
    /// <see cref="HttpListenerCallback"/> hands over the redirect it received.
    /// </summary>
    public class SystemBrowser : IBrowser
    {
        private static TaskCompletionSource<string> _callback = NewCallback();

        private static TaskCompletionSource<string> NewCallback()
            => new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);

        /// <summary>Called by <see cref="HttpListenerCallback"/> with the full redirect URL.</summary>
        internal static void CallbackReceived(string url) => _callback.TrySetResult(url);

        /// <summary>Called by <see cref="HttpListenerCallback"/> when it could not listen.</summary>
        internal static void CallbackFailed(Exception error) => _callback.TrySetException(error);

        public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
        {
            var callback = _callback;
            try
            {
                Process.Start(new ProcessStartInfo(options.StartUrl) { UseShellExecute = true });
                var url = await callback.Task.WaitAsync(options.Timeout, cancellationToken);
                return new BrowserResult { ResultType = BrowserResultType.Success, Response = url };
            }
            catch (TimeoutException)
            {
                return new BrowserResult { ResultType = BrowserResultType.Timeout, Error = "No redirect arrived in time." };
            }
            catch (Exception ex)
            {
                return new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = ex.Message };
            }
            finally
            {
                // The next sign-in waits for a new redirect.
                Interlocked.CompareExchange(ref _callback, NewCallback(), callback);
            }
        }
    }
}
