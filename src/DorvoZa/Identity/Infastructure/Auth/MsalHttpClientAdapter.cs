/*
 * Routes MSAL's HTTP traffic through an injected HttpClient, so that client's handler pipeline
 * applies to every request. Plain sends pass straight through, and POSTs are first built into
 * form-encoded requests.
 */
using Duende.IdentityModel.Client;
using Microsoft.Identity.Client;
using Microsoft.Identity.Client.Http;

namespace DorvoZa.Identity.Infastructure.Auth
{
    /// <summary>
    /// Simple adapter that lets MSAL use your existing DPoP/HTTP client.
    /// </summary>
    public class MsalHttpClientAdapter(HttpClient httpClient) : IMsalHttpClient
    {


        public async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // Simply pass through to your existing HttpClient
            return await httpClient.SendAsync(request, cancellationToken);
        }

        public async Task<HttpResponseMessage> SendPostAsync(Uri endpoint, Dictionary<string, string> body, Dictionary<string, string> headers, CancellationToken cancellationToken)
        {
            // Each body pair becomes a field of an application/x-www-form-urlencoded payload.
            var request = new HttpRequestMessage(HttpMethod.Post, endpoint)
            {
                Content = new FormUrlEncodedContent(body)
            };

            // A null headers dictionary is allowed and adds no extra headers.
            if (headers != null)
            {
                foreach (var header in headers)
                {
                    // Skips format validation, and quietly drops any header the request headers
                    // refuse rather than throwing.
                    request.Headers.TryAddWithoutValidation(header.Key, header.Value);
                }
            }

            return await httpClient.SendAsync(request, cancellationToken);
        }





    }
}
