/*
 * Handles the browser redirect at the end of the forum OAuth login. It takes the authorization
 * code from the query, makes sure a JWT is stored, completes the exchange through
 * ConvertAnonymousData.Callback, and tells the browser the login succeeded.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading.Tasks;
using System.Web;
using DorvoZa.Data;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.Extensions.Primitives;

namespace DorvoZa.Identity;

public partial class IdentityAuthService
{
    #region handling the login process

    public async Task HandleCallback(HttpContext context)
    {
        
        var code = context.Request.Query["code"].ToString();
        var forumUrl = IdentityToken.GetToken("forum_url");
        LogService.Information($"Forum url: {forumUrl}");

        // The nested initializer sets BaseAddress on the existing _client instead of replacing it,
        // and this must happen before that client sends anything.
        var client = new ConvertAnonymousData
        {
            _client =
            {
                BaseAddress = new Uri(ApiUrl)
            }
        };

        var username = IdentityToken.GetUsername();
        var password = IdentityToken.GetPassword();

        var jwtToken = await client.CheckJwtAsync(username, password);

        LogService.Information(LogService.LogLevel,
            $"JWT Token verified and stored\nToken: {jwtToken.Substring(0, 10)}.....");

        LogService.Information(LogService.LogLevel, $" API url {ApiUrl}");
        // A missing stored forum URL throws here, after the JWT check but before any forum
        // request.
        await client.Callback(code, forumUrl ?? throw new InvalidOperationException());

        await context.Response.WriteAsync("Login Successful. You may close this window");

        LogService.Information(LogService.LogLevel, "Stopping login server and continuing kickstart");
    }

    #endregion
}
