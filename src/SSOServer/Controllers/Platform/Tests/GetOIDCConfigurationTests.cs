/*
 * Runs a live HTTP check against the discovery endpoint at the given base URI. It requires a 200
 * status and an exact Content-Type string. The body must equal the JSON the supplied service's
 * configuration serializes to. Each assertion carries the same failure message naming the request
 * URI.
 */
using NUnit.Framework;
using SSOServer.Services;
using System.Net;
using System.Text.Json;
using System.Web;

namespace SSOServer.Controllers.Platform.Tests;

public partial class PlatformControllerTests
{
    private static class GetOIDCConfigurationTests
    {
        /// <summary>
        /// Verify that:
        /// - Returns code 200
        /// - Header Content-Type == application/json; charset=UTF-8
        /// - Response body (raw): Matches expected JSON
        /// </summary>
        /// <param name="oidcService"></param>
        public static async Task Test1(IOIDCService oidcService, string sampleUri)
        {
            var uri = $"{sampleUri}/.well-known/openid-configuration";
            var helpRequest = new HttpRequestMessage(HttpMethod.Get, uri);

            using var client = new HttpClient();
            using var response = await client.SendAsync(helpRequest);

            // The comparison is a plain string match, so charset casing and spacing must match the
            // server's header exactly.
            const string contentType = "application/json; charset=UTF-8";

            var code = response.StatusCode;
            var contentTypeString = response.Content.Headers.ContentType?.ToString() ?? null;
            var responseBodyString = await response.Content.ReadAsStringAsync();

            var expectedCode = HttpStatusCode.OK;
            const string expectedContentTypeString = contentType;
            // The expected body comes from System.Text.Json with default options on the same
            // configuration object, so the test only passes while the endpoint emits identical
            // property names, ordering and formatting.
            var expectedResponseBodyString = JsonSerializer.Serialize(oidcService.GetOIDCConfiguration());

            var responseMessage = $"Test1 for OIDC configuration endpoint failed to provide a valid response for request {uri}";
            Assert.That(expectedCode, Is.EqualTo(code), responseMessage);
            Assert.That(expectedContentTypeString, Is.EqualTo(contentTypeString), responseMessage);
            Assert.That(expectedResponseBodyString, Is.EqualTo(responseBodyString), responseMessage);
        }
    }
}
