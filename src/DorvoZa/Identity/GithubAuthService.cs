/*
 * Talks to GitHub for sign-in. ExchangeCodeForToken posts the authorization code with the app's
 * client credentials as JSON to GitHub's OAuth token endpoint and passes the response to
 * HandleTokenExchange. FetchUserSponsorEmail uses the user's token to query GitHub's GraphQL API
 * about the login in Program.CachedGitHubLogin: whether the viewer actively sponsors it, and
 * whether it appears among its first ten members. It records sponsorship in Program.IsSponsor and
 * logs the rest.
 */
using System.Net.Http.Json;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace DorvoZa.Identity;

public class GithubAuthService(HttpClient httpClient, AuthService authService)
{
    const string CLIENT_SECRET = "<github-client-secret>";
    const string CLIENT_ID = "<github-client-id>";
    const string TOKEN_ENDPOINT = "https://github.com/login/oauth/access_token";

    public async Task ExchangeCodeForToken(string code)
    {
        var reqData = new
        {
            client_id = CLIENT_ID,
            code = code,
            redirect_uri = Program.BuildGitHubRedirectUri(),
            client_secret = CLIENT_SECRET,
        };

        var request = new HttpRequestMessage(HttpMethod.Post, TOKEN_ENDPOINT);
        // Without this header GitHub replies form-encoded, which HandleTokenExchange could not
        // parse as JSON.
        request.Headers.Add("Accept", "application/json");
        request.Content = JsonContent.Create(reqData);

        var response = await httpClient.SendAsync(request);

        await authService.HandleTokenExchange(response);
    }

    public async Task<string?> FetchUserSponsorEmail(string accessToken)
    {
        var request = new HttpRequestMessage(HttpMethod.Post, "https://api.github.com/graphql");
        request.Headers.Add("Accept", "application/json");
        // GitHub's API rejects requests that carry no User-Agent header.
        request.Headers.Add("User-Agent", "DalteTor");
        request.Headers.Add("Authorization", $"Bearer {accessToken}");
        request.Content = JsonContent.Create(new
        {
            query = $$"""
query {
  user(login: "{{Uri.EscapeDataString(Program.CachedGitHubLogin!)}}") {
    sponsorshipForViewerAsSponsor(activeOnly: true) {
      tier {
        name
      }
    }
    membersWithRole(first: 10) { nodes { login } }
  }
}
"""
        });
        var response = await httpClient.SendAsync(request);
        var responseText = await response.Content.ReadAsStringAsync();
        var parsed = JsonSerializer.Deserialize<JsonDocument>(responseText);

        var userNode = parsed.RootElement.GetProperty("data").GetProperty("user");

        Console.WriteLine($"User node: {userNode}");

        var sponsorship = userNode
            .GetProperty("sponsorshipForViewerAsSponsor");
        // A JSON null means no active sponsorship; the flag is only ever set to true here, never
        // cleared.
        if (sponsorship.ValueKind != JsonValueKind.Null)
            Program.IsSponsor = true;
        Console.WriteLine($"Sponsorship: {sponsorship}");

        var nodes = userNode
            .GetProperty("membersWithRole")
            .GetProperty("nodes");
        // The match is case-insensitive and checks only the first ten member logins returned.
        var userBelongsToOrg = nodes.EnumerateArray().Any(node =>
            node.GetProperty("login").GetString().Equals(
                Program.CachedGitHubLogin, StringComparison.OrdinalIgnoreCase));
        Console.WriteLine("User belongs to org: " + userBelongsToOrg);

        // Always returns null, so its findings reach the rest of the program only through
        // Program.IsSponsor and the console.
        return null;
    }
}
