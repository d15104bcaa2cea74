/*
 * Sends a client-credentials token request to the "/token" endpoint using the Duende IdentityModel
 * client. It authenticates with the given key and secret. The test passes only when the response
 * is an error and IdentityModel classifies it as a protocol error.
 */
using NUnit.Framework;
using Duende.IdentityModel.Client;
using System.Web;

namespace SSOServer.Controllers.Platform.Tests;

public partial class PlatformControllerTests
{
    private static class TokenTests
    {
        /// <summary>
        /// Verify that:
        /// - Token exchange fails
        /// - Error type is a protocol error
        /// </summary>
        public static async Task Test1(HttpClient client, string sampleUri, string resourceKey, string resourceSecret)
        {
            // The shown OIDC defaults advertise only authorization_code and refresh_token grants,
            // and this request sends a client_credentials grant.
            var tokenResponse = await client.RequestClientCredentialsTokenAsync(
                new ClientCredentialsTokenRequest
                {
                    Address = $"{sampleUri}/token",
                    ClientId = resourceKey,
                    ClientSecret = resourceSecret,

                    Scope = "none"
                });

            Assert.That(tokenResponse.IsError);

            // A Protocol error type means the failure was reported in the token response itself,
            // not raised as an exception.
            var code = tokenResponse.ErrorType;
            var expectedCode = ResponseErrorType.Protocol;

            Assert.That(expectedCode, Is.EqualTo(code),
                $"Test1 for register endpoint incorrect response code for ClientId {resourceKey}");
        }
    }
}
