namespace DorvoZa.Identity.Models;

/// <summary>
/// Identity profile shape of the shared API (see <c>DorvoZa.Identity.Client.SharedApiJsonContext</c>).
/// </summary>
public sealed class IdentityProfile
{
}
