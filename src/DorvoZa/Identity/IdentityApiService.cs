/*
 * Talks to the identity API through one injected HttpClient. It logs in or refreshes to keep a JWT
 * pair in IdentityToken, calls the forum registration, verification and status endpoints,
 * completes the forum OAuth callback, and downloads and launches an update. CheckJwtAsync ties the
 * token methods together: it reads the stored tokens, picks reuse, refresh or full login from
 * their expiry, and saves any new pair. The expiry helpers decode tokens locally without calling
 * the server. Callback leaves a bearer header on _client that stays for all later calls.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using DorvoZa.Data;
using DorvoZa.FileOperations;

namespace DorvoZa.Identity;

public partial class IdentityApiService
{
    private readonly HttpClient _client;
    private readonly FileOperations.FileOperations _fileOps = new();
   
    public IdentityApiService(HttpClient client)
    {
        // HttpClient only accepts a Timeout before its first request, so the injected client must
        // not have been used yet; requests slower than 30 seconds are cancelled.
        _client = client;
        _client.Timeout = TimeSpan.FromSeconds(30);
    }

    public async Task<(string, string)> LoginAsync(string username, string password)
    {
        // A non-2xx response throws HttpRequestException from EnsureSuccessStatusCode before the
        // body is read; on success, the LoginResponse yields the pair as (access, refresh).
        var loginData = new { UserName = username, Password = password };
        var response = await _client.PostAsJsonAsync("Identity/Login", loginData);
        response.EnsureSuccessStatusCode();
        var loginResponse = await response.Content.ReadFromJsonAsync<LoginResponse>();
        return (loginResponse.AccessToken, loginResponse.RefreshToken);
    }

    public async Task<(string, string)> RefreshAsync()
    {
        // Sends the refresh token stored under Refresh_Token; the caller stores the returned pair,
        // as CheckJwtAsync does.
        var refreshToken = IdentityToken.GetToken("Refresh_Token");
        var refreshData = new { RefreshToken = refreshToken };
        var response = await _client.PostAsJsonAsync("Identity/refresh", refreshData);
        response.EnsureSuccessStatusCode();
        var refreshResponse = await response.Content.ReadFromJsonAsync<LoginResponse>();
        return (refreshResponse.AccessToken, refreshResponse.RefreshToken);
    }

    public static bool IsJwtTokenExpired(string jwtToken)
    {
        // Compares the exp time with the current UTC time, so a token counts as expired from the
        // exact moment of expiry.
        var expirationTime = GetTokenExpirationTime(jwtToken);
        return DateTime.UtcNow >= expirationTime;
    }

    //  Yes this ia a indirect call to Login but it is better this way
    public async Task<string> CheckJwtAsync(string uname, string pword)
    {
        // Decides in order. A present, unexpired access token is returned unchanged. Otherwise, a
        // missing refresh token, or one with at most one hour left, forces a full login with the
        // given credentials; any other case uses the refresh endpoint. For example, 45 minutes
        // left gives 0.75 hours and a login, while 3 hours left gives a refresh. Either new pair
        // is saved before its access token is returned.
        var accessToken = IdentityToken.GetToken("Access_Token");

        if (string.IsNullOrEmpty(accessToken) || IsJwtTokenExpired(accessToken))
        {
            const int refreshTokenThresholdHours = 1;

            if (string.IsNullOrEmpty(IdentityToken.GetToken("Refresh_Token")) ||
                TimeUntilExpiration(IdentityToken.GetToken("Refresh_Token")).TotalHours <=
                refreshTokenThresholdHours)
            {
                var (newAccessToken, newRefreshToken) = await LoginAsync(uname, pword);
                IdentityToken.SetTokens(newAccessToken, newRefreshToken);
                return newAccessToken;
            }

            var (refreshedAccessToken, refreshedRefreshToken) = await RefreshAsync();
            IdentityToken.SetTokens(refreshedAccessToken, refreshedRefreshToken);
            return refreshedAccessToken;
        }

        return accessToken;
    }

    //  Forum Registration and User Verification Services
    public async Task ForumRegisterAsync(string userId, string username, string email)
    {
        // A non-success response is logged and then thrown as an Exception carrying the response
        // body, so callers see the server's error text.
        var registerData = new
        {
            UserId = userId,
            Username = username,
            Email = email
        };
        LogService.Information(LogService.LogLevel,
            $"Starting forum registration for user: {username}, Email: {email}");
        var response =
            await _client.PostAsJsonAsync(
                "Api/Forum/RegisterForum", registerData);

        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync();
            LogService.Error(LogService.LogLevel, $"Forum Registration Failed: {error}");
            throw new Exception($"Forum registration failed: {error}");
        }

        LogService.Information(LogService.LogLevel, $"Forum registration Completed: {username} : {email}");
    }

    //  Forum User Verification service
    public async Task ForumVerifyAsync(string token, string username)
    {
        // Returns nothing on success; a failed verification throws with the response body, as
        // registration does.
        var verifyData = new { Token = token, Username = username };

        LogService.Information(LogService.LogLevel, $"Verifying User token for: {username}");
        var response = await _client.PostAsJsonAsync(
            $"Api/Forum/Verifyuser", verifyData);

        if (!response.IsSuccessStatusCode)
        {
            var error = await response.Content.ReadAsStringAsync();
            LogService.Error(LogService.LogLevel, $"Verification Failed: {error}");
            throw new Exception($"Verification failed: {error}");
        }
    }

    //  Account Services

    /*
     *  Used for registering and resending verification tokens for email success
     */
    public async Task CheckVerified(string username)
    {
        // Never throws on a non-success status: both outcomes are only logged, so this call gives
        // the caller no result to act on.
        LogService.Information("Checking forum verification status");

        var userData = new
        {
            Username = username
        };

        var response = await _client.PostAsJsonAsync(
            "Api/Forum/CheckVerified", userData);

        if (response.IsSuccessStatusCode)
        {
            LogService.Information(LogService.LogLevel, "User is  verified");
        }

        else
        {
            var error = await response.Content.ReadAsStringAsync();
            LogService.Error(LogService.LogLevel, $"Verification check failed: {error}");
        }
    }

    /// <summary>
    /// Same exchange as ConvertAnonymousData.Callback, using this class's client settings. Here the
    /// token status is only logged, so an error body is parsed too, and GetProperty throws
    /// KeyNotFoundException when the body has no access_token.
    /// </summary>
    public async Task Callback(string code, string forumUrl)
    {
        LogService.Information(LogService.LogLevel,
            $"OAuth callback received with code: {code.Substring(0, Math.Min(10, code.Length))}...");

        using var tokenClient = new HttpClient();
        var tokenRequest = new HttpRequestMessage(HttpMethod.Post, $"{forumUrl}/index.php?api/oauth2/token/");
        var basicAuth = Convert.ToBase64String(
            System.Text.Encoding.UTF8.GetBytes($"{OauthClientId}:{OauthClientSecret}"));

        tokenRequest.Headers.Authorization = new AuthenticationHeaderValue("Basic", basicAuth);

        var form = new Dictionary<string, string>
        {
            { "grant_type", "authorization_code" },
            { "code", code },
            { "redirect_uri", OauthRedirectUri }
        };

        foreach (var kvp in form) LogService.Information($"Form field: {kvp.Key}");

        tokenRequest.Content = new FormUrlEncodedContent(form);

        var tokenResponse = await tokenClient.SendAsync(tokenRequest);
        LogService.Information($"Token response succeed: {tokenResponse.IsSuccessStatusCode}");
        var json = await tokenResponse.Content.ReadAsStringAsync();
        var accessToken = JsonDocument.Parse(json)
            .RootElement.GetProperty("access_token").GetString();

        if (accessToken == null) return;
        _client.DefaultRequestHeaders.Authorization =
            new AuthenticationHeaderValue("Bearer", accessToken);

        var userInfoResponse =
            await _client.GetAsync("api/forum/userinfo");

        var userInfoJson = await userInfoResponse.Content.ReadAsStringAsync();
        var userInfo = JsonDocument.Parse(userInfoJson).RootElement;

        var response = await
            _client.PostAsJsonAsync("api/forum/UpdateForumProfile", userInfo);
        response.EnsureSuccessStatusCode();
    }

    //  Update Services
    public async Task DownloadAndExecuteUpdateAsync(string downloadUrl)
    {
        var tempPath = Path.Combine(Path.GetTempPath(), Path.GetFileName(downloadUrl));
        Uri url = new(downloadUrl);

        try
        {
            /*-File downloading-*/
            LogService.Information($"Downloading update from: {url}");
            LogService.Information($"File will be downloaded to: {tempPath}");

            var fileBytes = await _client.GetByteArrayAsync(url);
            await File.WriteAllBytesAsync(tempPath, fileBytes);
            LogService.Information(LogService.LogLevel, "File downloaded successfully");

            /*- Open the file -*/
            _fileOps.OpenFile(
                Path.GetDirectoryName(tempPath),
                Path.GetFileName(tempPath)
            );


            LogService.Information(LogService.LogLevel, "Closing application to allow update");
            // Ends the process right after opening the downloaded file, so the catch below only
            // sees download, write or open failures.
            Environment.Exit(0);
        }
        catch (Exception ex)
        {
            LogService.Error(LogService.LogLevel, $"Update failed: {ex.Message}");
            throw;
        }
    }

    //  JWT helper functions
    private static DateTime GetTokenExpirationTime(string jwtToken)
    {
        // ReadJwtToken only decodes the token without checking its signature or lifetime; ValidTo
        // is the exp claim as UTC.
        var handler = new JwtSecurityTokenHandler();
        var stream = jwtToken;
        var dateToken = handler.ReadJwtToken(stream);
        return dateToken.ValidTo;
    }

    private static TimeSpan TimeUntilExpiration(string jwtToken)
    {
        var expirationTime = GetTokenExpirationTime(jwtToken);
        var currentTime = DateTime.UtcNow;
        // The result is negative once the token has expired, which CheckJwtAsync's one-hour test
        // treats like a token about to expire.
        var timeRemaining = expirationTime - currentTime;

        return timeRemaining;
    }
}
