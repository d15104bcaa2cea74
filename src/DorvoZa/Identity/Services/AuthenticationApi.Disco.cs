using DorvoZa.Identity.Helpers;
using Duende.IdentityModel.Client;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using System.Text.Json;

namespace DorvoZa.Identity.Services
{
    public partial class AuthenticationApi
    {
        private readonly ILogger _logger;
        /// <summary>
        /// Holds the first successfully parsed discovery document for the life of this instance;
        /// failed lookups are never stored, so they are retried on the next call.
        /// </summary>
        private DiscoveryDocumentResponse? _discoCache = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationApi"/> class.
        /// </summary>
        public AuthenticationApi()
            : this(NullLogger<AuthenticationApi>.Instance)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticationApi"/> class.
        /// </summary>
        /// <param name="logger">An <see cref="ILogger"/>.</param>
        public AuthenticationApi(ILogger<AuthenticationApi> logger)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Gets an abridged discovery document from the authentication endpoint.
        /// </summary>
        /// <param name="client">An <see cref="HttpClient"/>.</param>
        /// <param name="cancellationToken">A task cancellation token.</param>
        /// <returns>A <see cref="DiscoveryDocumentResponse"/>.</returns>
        private async Task<DiscoveryDocumentResponse> GetDiscoveryDocumentResponse(HttpClient client, CancellationToken cancellationToken)
        {
            // Once cached, the document is reused without contacting the server again, and the
            // passed client is not used.
            if(_discoCache != null)
            {
                return _discoCache;
            }

            HttpRequestMessage discoveryRequest = new()
            {
                Method = HttpMethod.Get,
                RequestUri = new Uri(AuthenticationApplication.Authority 
                )
            };
            // The request carries an option read by WebRequestHelper under its EncryptionKeyId
            // key.
            discoveryRequest.Options.Set(
                OEErestyleClient.WebRequestHelper.EncryptionKeyId, "--dummy disco doc--"
            );

            var response = await client.SendAsync(discoveryRequest, cancellationToken);
            // The body is read before the status check so error payloads are available, but it is
            // read without the cancellation token.
            string jsonResponse = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                var httpError = $"Http error {response.StatusCode} ({(int)response.StatusCode})";
                return ProtocolResponse.FromException<DiscoveryDocumentResponse>(new HttpRequestException(httpError), httpError);
            }

            // A success status can still carry an error payload, which is turned into an error
            // response instead of being parsed as a document.
            if (OEErestyleClient.WebRequestHelper.IsResponseError(jsonResponse))
            {
                var payloadError = OEErestyleClient.WebRequestHelper.GetErrorMessageFromResponse(jsonResponse);
                return ProtocolResponse.FromException<DiscoveryDocumentResponse>(new HttpRequestException(payloadError), payloadError);
            }

            // Parse failures become an error response with the parser's message, so the caller
            // sees IsError rather than an exception; only a parsed document is cached. The document
            // is abridged: issuer and endpoint addresses are not checked against the authority.
            var parsed = await ProtocolResponse.FromHttpResponseAsync<DiscoveryDocumentResponse>(response,
                new DiscoveryPolicy { Authority = AuthenticationApplication.Authority, ValidateIssuerName = false, ValidateEndpoints = false, RequireKeySet = false });
            if (!parsed.IsError)
            {
                _discoCache = parsed;
            }

            return parsed;
        }
    }
}
