/*
 * Finishes a forum OAuth authorization-code login. The code is exchanged for an access token at
 * the forum's token endpoint, and that token becomes the bearer header of the shared _client. The
 * user info fetched with it is then posted back as a profile update. A failed exchange ends the
 * method quietly, while a failed profile update throws.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using Duende.IdentityModel.OidcClient.Browser;
using DorvoZa;
using DorvoZa.Identity;

namespace DorvoZa.Data;

public partial class ConvertAnonymousData
{
    public async Task Callback(string code, string forumUrl)
    {
        
        // Only a prefix reaches the log: a 40-character code logs its first 10 characters, and a
        // 6-character code logs all 6.
        LogService.Information(LogService.LogLevel,
            $"OAuth callback received with code: {code.Substring(0, Math.Min(10, code.Length))}...");

        // A separate client, disposed at the end of the method, sends the exchange, so the request
        // goes to the absolute forum URL with Basic credentials instead of using _client's base
        // address and headers.
        using var tokenClient = new HttpClient();
        var tokenRequest = new HttpRequestMessage(HttpMethod.Post, $"{forumUrl}/index.php?api/oauth2/token/");
        var basicAuth = Convert.ToBase64String(
            System.Text.Encoding.UTF8.GetBytes($"{ForumApiToken.oauthClientId}:{ForumApiToken.oauthClientSecret}"));
        
        tokenRequest.Headers.Authorization = new AuthenticationHeaderValue("Basic", basicAuth);
        
        var form = new Dictionary<string, string>
        {
            { "grant_type", "authorization_code" },
            { "code", code },
            { "redirect_uri", ForumApiToken.oauthRedirectURI }
        };

        foreach (var kvp in form)
            LogService.Information($"Form field: {kvp.Key}");
        
        tokenRequest.Content = new FormUrlEncodedContent(form);

        var tokenResponse = await tokenClient.SendAsync(tokenRequest);
        LogService.Information($"Token response succeed: {tokenResponse.IsSuccessStatusCode}");
        if (!tokenResponse.IsSuccessStatusCode)
        {
            return;
        }
        var json = await tokenResponse.Content.ReadAsStringAsync();
        var accessToken = JsonDocument.Parse(json)
            .RootElement.GetProperty("access_token").GetString();

        if (accessToken == null)
        {
            return;
        }
        // This is set on the default headers, so every later request through _client carries this
        // token.
        _client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", accessToken);

        var userInfoResponse =
            await _client.GetAsync("api/forum/userinfo");
        
        var userInfoJson = await userInfoResponse.Content.ReadAsStringAsync();
        var userInfo = JsonDocument.Parse(userInfoJson).RootElement;

        var response = await
            _client.PostAsJsonAsync($"api/forum/UpdateForumProfile", userInfo);
        response.EnsureSuccessStatusCode();
    }
}
