using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// Default identity client implementation that uses browser login + local callback + PKCE.
/// </summary>
public sealed partial class HttpCallbackIdentityClient : IIdentityService
{
    /// <summary>
    /// These messages and the empty response bytes are not used in the members shown here.
    /// </summary>
    private const string FailedMessage = "Browser sign-in did not complete.";
    private const string TimeoutMessage = "Sign-in timed out waiting for browser response.";
    private static readonly byte[] EmptyHtmlResponseBytes = Encoding.UTF8.GetBytes(string.Empty);
    private readonly IdentitySignInOptions _options;
    private readonly HttpClient _httpClient;
    private readonly ILogger<HttpCallbackIdentityClient>? _logger;

    /// <summary>
    /// Initializes a new instance of the client with configured identity options.
    /// </summary>
    /// <param name="options">The configured identity options.</param>
    public HttpCallbackIdentityClient(IdentitySignInOptions? options = null)
        : this(options, null)
    {
    }

    /// <summary>
    /// Initializes a new instance of the client with configured identity options.
    /// </summary>
    /// <param name="options">The configured identity options.</param>
    /// <param name="logger">Optional logger for diagnostics.</param>
    /// <param name="httpClient">Optional HTTP client used for diagnostic network probes.</param>
    public HttpCallbackIdentityClient(IdentitySignInOptions? options, ILogger<HttpCallbackIdentityClient>? logger, HttpClient? httpClient = null)
    {
        _options = options ?? new IdentitySignInOptions();
        _logger = logger;
        // An HttpClient passed in by the caller is used as given, without the 10-second timeout.
        _httpClient = httpClient ?? new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(10)
        };
    }

    /// <summary>
    /// Starts interactive login and returns authentication data after callback completion.
    /// </summary>
    /// <param name="cancellationToken">Cancellation token.</param>
    /// <returns>The authenticated user details.</returns>
    /// <inheritdoc />
    public Task<AuthenticatedUser> SignInAsync(CancellationToken cancellationToken = default)
        => SignInInternalAsync(cancellationToken);

    /// <summary>
    /// Runs the sign-in flow and converts its result into token information.
    /// </summary>
    /// <inheritdoc />
    public Task<AccessTokenInfo?> GetAccessTokenAsync(CancellationToken cancellationToken = default)
        => SignInInternalAsync(cancellationToken)
            .ContinueWith(task => task.IsCompletedSuccessfully
                ? (AccessTokenInfo?)ToAccessTokenInfo(task.Result)
                : null,
                cancellationToken,
                TaskContinuationOptions.None,
                TaskScheduler.Default);

    /// <summary>
    /// Failure and a blank access token both map to an unauthenticated result with empty fields, so
    /// callers only need to check IsAuthenticated.
    /// </summary>
    internal static AccessTokenInfo ToAccessTokenInfo(AuthenticatedUser user)
    {
        if (!user.IsSuccess || string.IsNullOrWhiteSpace(user.AccessToken))
        {
            return new AccessTokenInfo
            {
                IsAuthenticated = false
            };
        }

        return new AccessTokenInfo
        {
            IsAuthenticated = true,
            DisplayName = user.DisplayName,
            IdentityId = user.IdentityId,
            Email = user.Email,
            AccessToken = user.AccessToken,
            IdToken = user.IdToken,
            AccessTokenExpiresUtc = user.AccessTokenExpiresUtc
        };
    }
}
