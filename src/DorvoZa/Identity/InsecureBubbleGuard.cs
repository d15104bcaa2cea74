/*
 * Decides whether a URL may carry credentials: any absolute https URL passes, as does any scheme
 * whose host is a loopback name; Enforce throws InsecureTransportException otherwise.
 */
namespace DorvoZa.Identity;

/// <summary>
/// Refuses to send tokens / cookies over non-TLS to any host that doesn't
/// look like localhost.
/// </summary>
public static class InsecureBubbleGuard
{
    public static bool IsUrlSafe(string? url)
    {
        // Null, blank or relative strings never pass.
        if (string.IsNullOrWhiteSpace(url)) return false;
        if (!Uri.TryCreate(url, UriKind.Absolute, out var uri)) return false;
        return uri.Scheme.Equals(Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase)
            || uri.Host.Equals("127.0.0.1",   StringComparison.OrdinalIgnoreCase)
            || uri.Host.Equals("localhost",   StringComparison.OrdinalIgnoreCase)
            || uri.Host.Equals("[::1]",       StringComparison.OrdinalIgnoreCase);
    }

    public static void Enforce(string? url)
    {
        if (!IsUrlSafe(url))
            throw new InsecureTransportException(url);
    }
}

public sealed class InsecureTransportException : Exception
{
    public InsecureTransportException(string? url)
        : base($"Refusing insecure transport for non-localhost URL: {url}") { }
}
