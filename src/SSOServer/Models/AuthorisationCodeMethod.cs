namespace SSOServer.Models;

/// <summary>
/// How the authorisation code is handed back to the redirect URI.
/// </summary>
public enum AuthorisationCodeMethod
{
    Query
}
