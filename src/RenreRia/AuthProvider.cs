using System.Threading;
using System.Threading.Tasks;

namespace RenreRia;

/// <summary>
/// Abstraction for obtaining an access token from the identity provider.
/// Implementations encapsulate a single OAuth 2.0 / OIDC flow — for example,
/// client_credentials for headless agents or authorization_code for browser sign-in.
///
/// Adding a new flow means creating a single concrete subclass.
/// No shared state from other flows leaks into yours.
/// </summary>
public abstract class AuthProvider
{
	/// <summary>
	/// A human-readable name for this flow (e.g. "Client Credentials", "Browser Sign-In").
	/// Used in logging and diagnostics — never parse this for control flow.
	/// </summary>
	public abstract string DisplayName { get; }

	/// <summary>
	/// Acquire an access token from the identity provider.
	/// </summary>
	/// <param name="session">The current identity session.
	/// Implementations read whatever fields they need and return a fresh token.</param>
	/// <param name="cancellationToken">Propagates cancellation (e.g. from a UI cancel button or app shutdown).</param>
	public abstract Task<TokenResponse> AcquireTokenAsync(IdentitySession session, CancellationToken cancellationToken = default);
}
