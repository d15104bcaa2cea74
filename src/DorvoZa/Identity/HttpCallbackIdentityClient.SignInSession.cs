using System.Threading;
using System.Threading.Tasks;

namespace DorvoZa.Identity;

public sealed partial class HttpCallbackIdentityClient
{
    private Task<AuthenticatedUser> SignInInternalAsync(CancellationToken cancellationToken) =>
        SignInSessionRunner.Run(() => LoopbackHttpIdentityClient.RunSignInCore(_options, _logger, _httpClient))
            .WaitForCallbackAsync(cancellationToken);

    /// <inheritdoc />
    /// <remarks>The client keeps no tokens between calls, so there is no local session to end.</remarks>
    public Task SignOutAsync(CancellationToken cancellationToken = default) => Task.CompletedTask;
}
