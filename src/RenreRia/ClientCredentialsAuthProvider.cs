using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenreRia;

/// <summary>
/// OAuth 2.0 client_credentials authentication — the default for headless API clients.
/// Fetches a bearer token from the identity provider using the stored client ID and secret.
/// </summary>
public class ClientCredentialsAuthProvider : AuthProvider
{
	/// <inheritdoc/>
	public override string DisplayName => "Client Credentials";

	/// <inheritdoc/>
	public override Task<TokenResponse> AcquireTokenAsync(IdentitySession session, CancellationToken cancellationToken = default)
	{
		// All token logic for this flow lives in the shared utility; this provider only binds the
		// session and cancellation token to it, keeping the subclass free of state.
		return IdentityUtilities.AcquireClientCredentialsTokenAsync(session, cancellationToken);
	}
}
