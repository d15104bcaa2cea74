/*
 * Passes Base64Url decoding straight through to Base64UrlUtil and returns its decoded string.
 */
using Serilog;

namespace SYSAFEN.Identity.Service.Util;

public static class Base64Url
{
    public static string Base64UrlDecode(string encoded)
    {
        return Base64UrlUtil.Base64UrlDecode(encoded);
    }
}
