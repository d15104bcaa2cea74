namespace DorvoZa.Configuration;

/// <summary>
/// Base class of the sidecar's <c>DorvoZa.Identity.AuthService</c>. No caller uses a member of it; the
/// service's work is all in AuthService.2.cs.
/// </summary>
public class AuthServiceOBF
{
}
