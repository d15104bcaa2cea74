namespace SSOServer.Models;

/// <summary>
/// Kinds of token sets listed in the published configuration.
/// </summary>
public enum TokenType
{
    /// <summary>
    /// Only one token allowed
    /// </summary>
    OneToken,

    /// <summary>
    /// Access token and refresh token
    /// </summary>
    AccessAndRefreshToken
}
