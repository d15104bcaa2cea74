namespace DorvoZa.Identity.Client;

/// <summary>
/// Token response shape of the shared API (see <see cref="SharedApiJsonContext"/>)
/// </summary>
public sealed class TokenResponse
{
}
