/*
 * Declares an empty public class with no members or behavior.
 */
using Duende.IdentityModel.OidcClient.Browser;


namespace DorvoZa.Identity.Services;

public class DorvoZaWebView
{
}
