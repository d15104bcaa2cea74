namespace SYSAFEN.Identity.Service.Util;

public class HttpClientHandlerProvider
{
    /// <summary>
    /// A plain handler that follows redirects and decompresses responses.
    /// </summary>
    public HttpMessageHandler Create()
    {
        return new HttpClientHandler
        {
            AutomaticDecompression = System.Net.DecompressionMethods.All,
        };
    }
}
