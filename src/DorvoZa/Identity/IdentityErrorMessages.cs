/*
 * Turns a provider's OAuth error code and optional description into one of four fixed UI messages.
 * The code is trimmed and the description normalized first, then checks run from most specific to
 * least: an exact access_denied with an empty or restriction-like description, then any code
 * containing access_denied, then any non-empty code echoed back, then a generic message.
 */
using System;
using System.Linq;

namespace DorvoZa.Identity;

/// <summary>
/// Provides human-friendly messages for local sign-in callback errors.
/// </summary>
public static class IdentityErrorMessages
{
    /// <summary>
    /// Builds a user-facing message from an OIDC callback error response.
    /// </summary>
    /// <param name="errorCode">OAuth error code from the provider.</param>
    /// <param name="errorDescription">Optional provider error description.</param>
    /// <returns>A concise message safe to show in the UI.</returns>
    public static string CreateProviderCallbackMessage(string errorCode, string? errorDescription)
    {
        string code = (errorCode ?? string.Empty).Trim();
        string description = NormalizeDescription(errorDescription);

        // Exact, case-insensitive match, so a code such as "access_denied_x" skips this branch and
        // falls to the broader Contains check below.
        if (string.Equals(code, "access_denied", StringComparison.OrdinalIgnoreCase)
            && LooksLikeSignInMethodRestriction(description))
        {
            return "Sign-in is not permitted with that method. Use one of the allowed sign-in options.";
        }

        if (LooksLikeAccessDenied(code, description))
        {
            return "Sign-in was denied by the sign-in provider.";
        }

        if (code.Length > 0)
        {
            return $"Sign-in provider rejected the request: {code}.";
        }

        return "Sign-in provider rejected the request.";
    }

    private static string NormalizeDescription(string? errorDescription)
    {
        string description = errorDescription?.Trim() ?? string.Empty;
        if (description.Length == 0)
        {
            return string.Empty;
        }

        // A description that parses as an absolute URI is cut down to the last segment of its
        // path, so a path of /errors/required_x/ yields "required_x"; a URI with an empty path
        // yields an empty string.
        if (Uri.TryCreate(description, UriKind.Absolute, out Uri? uri))
        {
            string[] pathSegments = uri.AbsolutePath.Split(['/'], StringSplitOptions.RemoveEmptyEntries);
            return pathSegments.LastOrDefault() is { Length: > 0 } segment ? segment : string.Empty;
        }

        return description;
    }

    private static bool LooksLikeAccessDenied(string errorCode, string description) =>
        errorCode.Contains("access_denied", StringComparison.OrdinalIgnoreCase);

    private static bool LooksLikeSignInMethodRestriction(string description)
    {
        // An empty description counts as a restriction, so a bare access_denied gets the
        // sign-in-method message.
        if (description.Length == 0)
        {
            return true;
        }

        return description.Contains("required_", StringComparison.OrdinalIgnoreCase)
               || description.Contains("WorkspaceMemberships", StringComparison.OrdinalIgnoreCase)
               || description.Contains("Providers", StringComparison.OrdinalIgnoreCase);
    }
}
