/*
 * Fills the OIDC client's browser step without opening a browser. It sends the login URL to
 * clients as a login-url event, waits for Program.AuthCompleteTask, and returns
 * Program.LoginResultUrl as the response for the client to parse.
 */
using Duende.IdentityModel.OidcClient.Browser;

namespace DorvoZa.Identity;

public class EmbeddedBrowser() : IBrowser
{
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options,
        CancellationToken cancellationToken = default)
    {
        Console.WriteLine("Login URL: " + options.StartUrl);
        Console.WriteLine("Redirect URL: " + options.EndUrl);
        await Program.AuthService.SendAndLog($"""
event: login-url
data: {options.StartUrl}


""");
        try {
            // Cancellation becomes UserCancel; any other failure of the wait becomes UnknownError
            // with its message.
            await Program.AuthCompleteTask.WaitAsync(cancellationToken);
        } catch (OperationCanceledException) {
            return new BrowserResult {
                ResultType = BrowserResultType.UserCancel,
                Error = "Operation canceled",
            };
        } catch (Exception ex) {
            return new BrowserResult {
                ResultType = BrowserResultType.UnknownError,
                Error = ex.Message,
            };
        }

        if (Program.AuthCompleteTask.Exception is Exception error) {
            return new BrowserResult {
                ResultType = BrowserResultType.UnknownError,
                Error = error.Message,
            };
        }

        // The result URL must be set before the task completes; otherwise this throws rather than
        // returning a failed result.
        var url = Program.LoginResultUrl
            ?? throw new Exception("LoginResultUrl should not be null here");
        return new BrowserResult {
            ResultType = BrowserResultType.Success,
            Response = url,
        };
    }
}
