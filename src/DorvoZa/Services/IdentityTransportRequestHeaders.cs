namespace DorvoZa.Services;

public static class IdentityTransportRequestHeaders
{
    /// <summary>
    /// Header names that belong to the request content rather than to the request itself.
    /// </summary>
    public static readonly HashSet<string> ContentHeaders = new(StringComparer.OrdinalIgnoreCase)
    {
        "Content-Type",
        "Content-Length",
        "Content-Encoding",
        "Content-Language",
        "Content-Location",
        "Content-MD5",
        "Content-Range",
        "Content-Disposition",
        "Expires",
        "Last-Modified",
        "Allow"
    };
}
