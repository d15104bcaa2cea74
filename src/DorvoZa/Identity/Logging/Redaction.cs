/*
 * Turns a captured body buffer into log text: at most max bytes (default 4096) are decoded as
 * UTF-8 and returned only if they parse as JSON, otherwise a placeholder.
 */
using System.Text.Json;

namespace DorvoZa.Identity.Logging;

public static class Redaction
{
    public static string BodyBuffer(byte[] bytes, int max = 4096)
    {
        if (bytes.Length == 0) return string.Empty;
        // A JSON body longer than max is cut mid-document, fails to parse and becomes a
        // placeholder.
        var slice = bytes.Length > max ? bytes[..max] : bytes;
        var body = System.Text.Encoding.UTF8.GetString(slice);

        try { using var _ = JsonDocument.Parse(body); return body; }
        catch { /* ignore */ }

        if (body.StartsWith("<")) return "[redacted: xml]";
        return "[redacted: bytes]";
    }
}
