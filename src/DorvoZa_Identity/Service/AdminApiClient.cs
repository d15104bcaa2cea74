/*
 * Fetches the admin client list over HTTPS, authorised with the access token that LoginService
 * stored from the last sign-in. It returns a string map together with the status code, so callers
 * can tell a failed call from an empty result.
 */
using Duende.IdentityModel.Client;
using System.Net;
using System.Net.Http.Json;

namespace DorvoZa_Identity.Service
{
    public class AdminApiClient
    {
        /// <summary>
        /// Supplied by the caller and reused for every request.
        /// </summary>
        private readonly HttpClient MClient;

        public AdminApiClient(HttpClient client)
        {
            MClient = client;
        }

        public async Task<(Dictionary<string, string> model, HttpStatusCode statusCode)> GetClients()
        {
            var request = new HttpRequestMessage
            {
                RequestUri = new Uri("https://localhost:5002/admin/Clients")
            };
            // Reads the static sign-in result, so SignIn must have run first; an empty string
            // stands in when there is no token.
            request.SetBearerToken(LoginService.MLoginResult.AccessToken ?? "");
            HttpResponseMessage response = await MClient.SendAsync(request);
            if (response.IsSuccessStatusCode)
            {
                var model = await response.Content.ReadFromJsonAsync<Dictionary<string, string>>();
                return (model!, response.StatusCode);
            }

            // Failure does not throw: the caller gets an empty map plus the failing status code.
            return (new Dictionary<string, string>(), response.StatusCode);
        }
    }
}
