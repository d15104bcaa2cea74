/*
 * Checks that a plain GET to "/register" gets status 400. This matches the controller's Register
 * action, which rejects every request.
 */
using NUnit.Framework;
using SSOServer.Data;
using System.Net;
using System.Web;

namespace SSOServer.Controllers.Platform.Tests;

public partial class PlatformControllerTests
{
    private static class RegisterTests
    {
        /// <summary>
        /// Verify that:
        /// - Returns code 400
        /// </summary>
        public static async Task Failure_Test1(string sampleUri)
        {
            var uri = $"{sampleUri}/register";

            // Only the GET route is exercised, although the action also accepts POST.
            var helpRequest = new HttpRequestMessage(HttpMethod.Get, uri);

            using var client = new HttpClient();
            using var response = await client.SendAsync(helpRequest);

            var code = response.StatusCode;
            var expectedCode = HttpStatusCode.BadRequest;

            Assert.That(expectedCode, Is.EqualTo(code),
                $"Test1 for raw response code failed, request: {uri}, expectedcode: {expectedCode}");
        }
    }
}
