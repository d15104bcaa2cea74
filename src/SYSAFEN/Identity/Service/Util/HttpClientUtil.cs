/*
 * Builds an HttpClient that sends the OidcClient default user agent, using the handler passed in
 * or, when none is given, one created by HttpClientHandlerProvider.
 */
using Duende.IdentityModel.OidcClient;

namespace SYSAFEN.Identity.Service.Util;

public static class HttpClientUtil
{
    public static HttpClient CreateHttpClient(HttpMessageHandler? handler = null)
    {
        HttpClient client;

        if (handler == null)
        {
            handler = new HttpClientHandlerProvider().Create();
        }

        client = new HttpClient(handler);
        client.DefaultRequestHeaders.Add("user-agent", HttpExtensions.DefaultUserAgent);

        return client;
    }
}
