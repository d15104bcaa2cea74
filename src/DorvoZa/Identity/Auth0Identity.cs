/*
 * Logs a user in to Auth0 with the password grant: each call reloads and validates the
 * configuration, posts the credentials to the token endpoint, and turns an error response into an
 * exception.
 */
using Duende.IdentityModel.Client;

namespace DorvoZa.Identity;

// 说明：本实现使用 Resource Owner Password 模式（仅适用于可信客户端/CLI）。
public class Auth0Identity : IAuth0Identity
{
    public async Task<TokenResponse> LoginAsync(string username, string password)
    {
        // Because the configuration is read on every call, changes to the environment apply at the
        // next login.
        var config = Auth0Config.LoadFromEnvironment();
        if (!config.IsValid())
            throw new InvalidOperationException("Auth0 配置不完整，请检查 AUTH0_DOMAIN / AUTH0_CLIENT_ID / AUTH0_AUDIENCE 环境变量。");

        using var http = new HttpClient();
        var client = new PasswordTokenRequest
        {
            Address = $"{config.Domain}/oauth/token",
            ClientId = config.ClientId,
            ClientSecret = config.ClientSecret,
            UserName = username,
            Password = password,
            Scope = "openid profile email",
            Parameters = new Parameters
            {
                new("audience", config.Audience)
            }
        };

        var result = await http.RequestPasswordTokenAsync(client);
        // As a result, callers only receive responses that succeeded.
        if (result.IsError)
            throw new InvalidOperationException($"Login failed: {result.Error}: {result.ErrorDescription}");

        return result;
    }

    public Task<string> ResolveUserIdAsync(string username)
    {
        // 以用户名作为本地 ID。
        return Task.FromResult(username);
    }
}
