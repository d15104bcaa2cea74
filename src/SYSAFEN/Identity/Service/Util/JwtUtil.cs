/*
 * Reads values from the user claims of an OidcClient login result and from the dot-separated
 * segments of a JWT string.
 */
using Duende.IdentityModel.OidcClient;
using Microsoft.VisualBasic;
using Serilog;
using System;
using System.Security.Claims;

namespace SYSAFEN.Identity.Service.Util;

public static class JwtUtil
{
    public static string DecodeSegment(string encoded)
    {
        return null;
    }

    public static string GetAppIdentifyFromJWT(LoginResult loginResult)
    {
        Log.Debug("loginResult.User.Claims: ", loginResult.User.Claims);
        // When there is no claim of type "sid", FirstOrDefault yields null and reading Value
        // throws; the same holds for "email" below.
        var gendo = loginResult.User.Claims.FirstOrDefault(d => d.Type.Equals("sid"));
        return gendo.Value;
    }

    public static string GetEmailFromJWT(LoginResult loginResult)
    {
        var gendo = loginResult.User.Claims.FirstOrDefault(d => d.Type.Equals("email"));
        return gendo.Value;
    }

    public static string GetIssuer(string jwtEncoded)
    {
        var parts = jwtEncoded.Split(".");
        var secondPart = parts[1];

        var jwt = Base64UrlUtil.Base64UrlDecode(secondPart);
        // Example: a payload decoded to {"iss":"x"} is cut after its last '}', and its outer
        // braces are then stripped, leaving "iss":"x".
        int index = jwt.LastIndexOf("}");

        string jwtFormatted = jwt.Substring(0, index + 1);

        Log.Debug($"jwt: {jwtFormatted}");

        var iss = jwtFormatted.TrimStart('{').TrimEnd('}');

        Log.Debug($"iss: {iss}");

        return iss;
    }

    public static string GetToken(string jwtEncoded)
    {
        var parts = jwtEncoded.Split(".");
        var firstPart = parts[0];

        var signature = Base64UrlUtil.Base64UrlDecode(firstPart);
        int index = signature.LastIndexOf("}");

        string signatureFormatted = signature.Substring(0, index + 1);

        Log.Debug($"signature: {signatureFormatted}");

        // The first segment is the header, and the cut at the last '}' only affects what gets
        // logged; the full decoded text is returned.
        return signature;
    }
}
