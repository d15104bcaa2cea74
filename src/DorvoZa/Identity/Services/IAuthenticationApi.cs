using DorvoZa.Identity.Contracts;
using DorvoZa.Identity.Requests;

namespace DorvoZa.Identity.Services
{
    /// <summary>
    /// Describes a DorvoZa Authentication web API.
    /// </summary>
    public interface IAuthenticationApi
    {
        /// <summary>
        /// Makes a request to the `Authorize` method.
        /// </summary>
        /// <param name="request">The information to make a request.</param>
        /// <param name="cancellationToken">A task cancellation token.</param>
        /// <returns>An <see cref="AuthorizationResponse"/> containing response information.</returns>
        Task<AuthorizationResponse> Authorize(AuthorizationRequest request, CancellationToken cancellationToken = default);

        /// <summary>
        /// Makes a user token refresh request to the `Authorize` method.
        /// </summary>
        /// <param name="request">The information to make a request.</param>
        /// <param name="cancellationToken">A task cancellation token.</param>
        /// <returns>An <see cref="AuthorizationResponse"/> containing response information.</returns>
        Task<AuthorizationResponse> AuthorizeRefresh(AuthorizationRefreshRequest request, CancellationToken cancellationToken = default);
    }
}
