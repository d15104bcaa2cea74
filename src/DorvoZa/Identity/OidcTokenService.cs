/*
 * Redeems an authorization code and PKCE verifier for tokens with a hand-built form POST to the
 * configured token endpoint, without using OidcClient. ExchangeAsync validates every input, posts
 * the authorization_code grant with code, redirect_uri, client_id and code_verifier, and adds
 * client_secret when one is configured. It then deserializes the JSON body into the private
 * TokenEndpointResponse model. A non-success status, unparseable JSON, or a missing access_token
 * each surface as InvalidOperationException. On success, the fields are copied into
 * OidcTokenExchangeResult along with the raw body.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// OIDC 授权码交换服务
/// 负责将 authorization_code 换取 access_token
/// </summary>
public class OidcTokenService(ILogger<OidcTokenService> logger)
{
    /// <summary>
    /// 使用授权码交换访问令牌
    /// </summary>
    /// <param name="options">OIDC 登录选项（或其子集）</param>
    /// <param name="authorizationCode">授权码</param>
    /// <param name="codeVerifier">PKCE 的 code_verifier</param>
    /// <param name="redirectUri">重定向地址（必须与发起授权时一致）</param>
    /// <returns>令牌交换结果</returns>
    public async Task<OidcTokenExchangeResult> ExchangeAsync(
        OidcLoginOptions             options,
        string                       authorizationCode,
        string                       codeVerifier,
        string                       redirectUri)
    {
        if (options == null)
        {
            throw new ArgumentNullException(nameof(options));
        }

        // TokenEndpoint is required as given, because no discovery is done here.
        if (string.IsNullOrWhiteSpace(options.TokenEndpoint))
        {
            logger.LogError("令牌交换参数校验失败：缺少 TokenEndpoint");
            throw new ArgumentException("Token endpoint is required.", nameof(options));
        }

        if (string.IsNullOrWhiteSpace(options.ClientId))
        {
            logger.LogError("令牌交换参数校验失败：缺少 ClientId");
            throw new ArgumentException("Client identifier is required.", nameof(options));
        }

        if (string.IsNullOrWhiteSpace(authorizationCode))
        {
            logger.LogError("令牌交换参数校验失败：缺少 authorizationCode");
            throw new ArgumentException("Authorization code is required.", nameof(authorizationCode));
        }

        if (string.IsNullOrWhiteSpace(codeVerifier))
        {
            logger.LogError("令牌交换参数校验失败：缺少 codeVerifier");
            throw new ArgumentException("PKCE code verifier is required.", nameof(codeVerifier));
        }

        if (string.IsNullOrWhiteSpace(redirectUri))
        {
            logger.LogError("令牌交换参数校验失败：缺少 redirectUri");
            throw new ArgumentException("Redirect uri is required.", nameof(redirectUri));
        }

        logger.LogInformation(
            "开始执行授权码换取访问令牌，TokenEndpoint={TokenEndpoint}, RedirectUri={RedirectUri}, ClientId={ClientId}",
            options.TokenEndpoint,
            redirectUri,
            options.ClientId);

        using var httpClient = new HttpClient(new HttpClientHandler
        {
            UseProxy = false,
            Proxy = null
        });
        // The fields follow the form-encoded authorization_code grant, with client_id sent in the
        // body rather than in a Basic authorization header.
        var form = new List<KeyValuePair<string, string>>
        {
            new("grant_type", "authorization_code"),
            new("code", authorizationCode),
            new("redirect_uri", redirectUri),
            new("client_id", options.ClientId),
            new("code_verifier", codeVerifier)
        };

        // A blank secret is left out entirely, so a public client sends only client_id and the
        // PKCE verifier.
        if (!string.IsNullOrWhiteSpace(options.ClientSecret))
        {
            form.Add(new KeyValuePair<string, string>("client_secret", options.ClientSecret));
        }

        using var request = new HttpRequestMessage(HttpMethod.Post, options.TokenEndpoint)
        {
            Content = new FormUrlEncodedContent(form)
        };

        var response = await httpClient.SendAsync(request);
        // The body is read before the status check so that error responses can be logged and
        // included in the exception message.
        var responseContent = await response.Content.ReadAsStringAsync();

        if (!response.IsSuccessStatusCode)
        {
            logger.LogError(
                "授权码换取访问令牌失败，StatusCode={StatusCode}, Response={Response}",
                (int)response.StatusCode,
                responseContent);
            throw new InvalidOperationException(
                $"Token exchange failed with status {(int)response.StatusCode}. Response: {responseContent}");
        }

        TokenEndpointResponse? tokenResponse;
        try
        {
            // The JsonPropertyName attributes map the snake_case names. A non-numeric expires_in,
            // such as the string "3600", throws JsonException and is reported as a parse failure,
            // while a missing one leaves ExpiresIn at 0.
            tokenResponse = JsonSerializer.Deserialize<TokenEndpointResponse>(
                responseContent,
                new JsonSerializerOptions
                {
                    PropertyNameCaseInsensitive = true
                });
        }
        catch (JsonException ex)
        {
            logger.LogError(ex, "解析令牌端点响应失败，Response={Response}", responseContent);
            throw new InvalidOperationException("Failed to parse token response.", ex);
        }

        // Deserialize returns null for a literal JSON null body, and a 2xx body without
        // access_token is rejected here as well.
        if (tokenResponse == null || string.IsNullOrWhiteSpace(tokenResponse.AccessToken))
        {
            logger.LogError("授权码交换成功但缺少 access_token，Response={Response}", responseContent);
            throw new InvalidOperationException("Token response does not contain access_token.");
        }

        // Only the token's length is logged, never its value.
        logger.LogInformation(
            "授权码交换成功，AccessTokenLength={Length}", tokenResponse.AccessToken.Length);

        // RawResponse keeps the whole response body, tokens included.
        return new OidcTokenExchangeResult
        {
            AccessToken = tokenResponse.AccessToken,
            RefreshToken = tokenResponse.RefreshToken,
            IdentityToken = tokenResponse.IdentityToken,
            ExpiresIn = tokenResponse.ExpiresIn,
            TokenType = tokenResponse.TokenType,
            RawResponse = responseContent
        };
    }

    /// <summary>
    /// OIDC 令牌端点响应模型
    /// </summary>
    private sealed class TokenEndpointResponse
    {
        /// <summary>
        /// access_token
        /// </summary>
        [JsonPropertyName("access_token")]
        public string? AccessToken { get; set; }

        /// <summary>
        /// refresh_token
        /// </summary>
        [JsonPropertyName("refresh_token")]
        public string? RefreshToken { get; set; }
        
        /// <summary>
        /// id_token
        /// </summary>
        [JsonPropertyName("id_token")]
        public string? IdentityToken { get; set; }

        /// <summary>
        /// expires_in（秒）
        /// </summary>
        [JsonPropertyName("expires_in")]
        public int ExpiresIn { get; set; }

        /// <summary>
        /// token_type
        /// </summary>
        [JsonPropertyName("token_type")]
        public string? TokenType { get; set; }
    }
}
