using System.Threading;
using System.Threading.Tasks;

namespace RenreRia;

public static class IdentityUtilities
{
	/// <summary>A client_credentials token for the session's client.</summary>
	public static Task<TokenResponse> AcquireClientCredentialsTokenAsync(IdentitySession session, CancellationToken cancellationToken = default)
	{
		return AuthProviderHelpers.RequestClientCredentialsTokenAsync(
			session.TokenEndpoint, session.ClientId, session.ClientSecret, cancellationToken: cancellationToken);
	}
}
