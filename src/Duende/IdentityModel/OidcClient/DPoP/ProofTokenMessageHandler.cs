using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Duende.IdentityModel.OidcClient.DPoP;

/// <summary>
/// Adds a DPoP proof to every request it passes on, built by this namespace's proof factory
/// (the local copy, which also signs the authority request digest). When the server answers
/// with a new DPoP nonce, the request is sent once more with a proof that carries it.
/// </summary>
public class ProofTokenMessageHandler : DelegatingHandler
{
    private readonly IDPoPProofTokenFactory _proofTokenFactory;
    private string _nonce;

    public ProofTokenMessageHandler(IDPoPProofTokenFactory proofTokenFactory, HttpMessageHandler innerHandler)
    {
        _proofTokenFactory = proofTokenFactory ?? throw new System.ArgumentNullException(nameof(proofTokenFactory));
        InnerHandler = innerHandler ?? throw new System.ArgumentNullException(nameof(innerHandler));
    }

    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        string nonce = _nonce;
        SetProof(request, nonce);
        HttpResponseMessage response = await base.SendAsync(request, cancellationToken).ConfigureAwait(false);

        string serverNonce = response.Headers.TryGetValues("DPoP-Nonce", out IEnumerable<string> values) ? values.FirstOrDefault() : null;
        if (string.IsNullOrEmpty(serverNonce) || serverNonce == nonce)
        {
            return response;
        }
        _nonce = serverNonce;
        if (response.StatusCode != HttpStatusCode.BadRequest && response.StatusCode != HttpStatusCode.Unauthorized)
        {
            return response;
        }
        // The server asked for its nonce: the same request goes again with a fresh proof.
        response.Dispose();
        SetProof(request, serverNonce);
        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }

    private void SetProof(HttpRequestMessage request, string nonce)
    {
        // htu is the target URI without its query and fragment.
        Uri uri = request.RequestUri;
        DPoPProofRequest proofRequest = new DPoPProofRequest
        {
            Url = uri.Scheme + "://" + uri.Authority + uri.AbsolutePath,
            Method = request.Method.Method,
            DPoPNonce = nonce,
            AccessToken = request.Headers.Authorization is AuthenticationHeaderValue auth && auth.Scheme == "DPoP" ? auth.Parameter : null,
        };
        if (request.Options.TryGetValue(DPoPProofRequest.AuthorityRequestDigestKey, out string digest))
        {
            proofRequest.AuthorityRequestSha256 = digest;
        }
        request.Headers.Remove("DPoP");
        request.Headers.TryAddWithoutValidation("DPoP", _proofTokenFactory.CreateProofToken(proofRequest).ProofToken);
    }
}
