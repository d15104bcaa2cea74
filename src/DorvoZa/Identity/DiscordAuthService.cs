/*
 * Trades a Discord OAuth authorization code for an access token by posting a form with the app's
 * client credentials to Discord's token endpoint, then hands the raw response to
 * HandleTokenExchange.
 */
using System.Runtime.Versioning;

namespace DorvoZa.Identity;

public class DiscordAuthService(HttpClient httpClient, AuthService authService)
{
    const string CLIENT_SECRET = "<discord-client-secret>";
    const string CLIENT_ID = "<discord-client-id>";
    const string TOKEN_ENDPOINT = "https://discord.com/api/oauth2/token";

    public async Task ExchangeCodeForToken(string code)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, TOKEN_ENDPOINT);

        // OAuth 2.0 requires redirect_uri to match the one used when the code was issued.
        var formData = new Dictionary<string, string?>()
        {
            ["grant_type"] = "authorization_code",
            ["code"] = code,
            ["redirect_uri"] = Program.BuildDiscordRedirectUri(),
            ["client_id"] = CLIENT_ID,
            ["client_secret"] = CLIENT_SECRET
        };
        request.Content = new FormUrlEncodedContent(formData);
        var response = await httpClient.SendAsync(request);

        await authService.HandleTokenExchange(response);
    }
}
