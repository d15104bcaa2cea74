using System.Threading;
using System.Threading.Tasks;

namespace DorvoZa.Identity;

/// <summary>
/// Abstraction for identity operations used by the app.
/// </summary>
public interface IIdentityService
{
    /// <summary>
    /// Initiates interactive sign-in using a browser-first flow.
    /// </summary>
    /// <param name="cancellationToken">Token used to cancel the operation.</param>
    /// <returns>A task producing an <see cref="AuthenticatedUser"/> when successful.</returns>
    Task<AuthenticatedUser> SignInAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Attempts to acquire a valid access token for the active sign-in session.
    /// </summary>
    /// <param name="cancellationToken">Token used to cancel the operation.</param>
    /// <returns>A task producing an <see cref="AccessTokenInfo"/> or null if unavailable.</returns>
    Task<AccessTokenInfo?> GetAccessTokenAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Signs out the currently active identity session.
    /// </summary>
    /// <param name="cancellationToken">Token used to cancel the operation.</param>
    /// <returns>A task representing completion of sign out.</returns>
    Task SignOutAsync(CancellationToken cancellationToken = default);
}
