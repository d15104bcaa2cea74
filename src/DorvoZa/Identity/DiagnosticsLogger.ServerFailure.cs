using System.Text.RegularExpressions;

namespace DorvoZa.Identity;

public static partial class DiagnosticsLogger
{
    /// <summary>
    /// An HTTP 500 from the account server: the structured failure kind or status code says so.
    /// </summary>
    private static bool IsServerFailureResult(IdentityOperationResult result) =>
        !result.Succeeded
        && (result.FailureKind == IdentityFailureKind.ServerError || result.StatusCode == 500);

    /// <summary>
    /// The host machine's contact email that the identity response put into the error text, if any.
    /// </summary>
    private static string? ExtractHostMachineContactEmail(string error)
    {
        var match = Regex.Match(error, @"[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}");
        return match.Success ? match.Value : null;
    }
}
