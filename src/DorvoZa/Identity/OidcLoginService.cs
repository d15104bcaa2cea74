/*
 * Drives an interactive OIDC authorization-code login through Duende OidcClient, with the redirect
 * landing on 127.0.0.1. SignInAsync validates the options and picks the callback port, either
 * configured or probed through OAuthCallbackServer.GetAvailablePort. It then builds the OidcClient
 * options, asks the client for the start URL, and passes that URL to the caller's openUrlCallback,
 * whose returned string is treated as the authorization response. OidcClient processes that
 * response, and the outcome is copied into an OidcLoginResult that also carries the port used in
 * redirect_uri. Exceptions are logged, with extra hints for HTTP failures, and rethrown.
 */
using Duende.IdentityModel.OidcClient;
using Microsoft.Extensions.Logging;
using System.Net.Http;

namespace DorvoZa.Identity;

/// <summary>
/// OIDC 登录服务
/// 负责处理与身份提供商(Identity Provider)的OIDC认证流程
/// </summary>
public class OidcLoginService
{
    /// <summary>
    /// 日志记录器实例
    /// </summary>
    private readonly ILogger<OidcLoginService> _logger;
    
    /// <summary>
    /// OAuth客户端回调服务，用于处理授权回调
    /// </summary>
    private readonly OAuthCallbackServer _callbackServer;

    /// <summary>
    /// 构造函数，初始化依赖的服务实例
    /// </summary>
    /// <param name="logger">日志记录器实例</param>
    /// <param name="callbackServer">OAuth回调服务实例</param>
    public OidcLoginService(ILogger<OidcLoginService> logger, OAuthCallbackServer callbackServer)
    {
        _logger = logger;
        _callbackServer = callbackServer;
    }
    
    /// <summary>
    /// 执行完整的OIDC登录流程，包括发起授权、等待回调、解析响应
    /// </summary>
    /// <param name="options">登录选项配置，包含认证服务器、客户端ID、端口等设置</param>
    /// <param name="openUrlCallback">打开授权URL的回调函数，用于在浏览器中显示登录页面</param>
    /// <returns>返回登录结果对象</returns>
    public async Task<OidcLoginResult> SignInAsync(OidcLoginOptions options,
        Func<string, Task<string>> openUrlCallback)
    {
        _logger.LogInformation("开始执行 OIDC 登录流程");

        // Authority is also what the IdProvider option writes, so setting either one satisfies
        // this check.
        if (string.IsNullOrWhiteSpace(options.Authority))
        {
            _logger.LogError("OIDC 登录选项校验失败：缺少 IdentityProvider");
            throw new ArgumentException("Identity provider is required.", nameof(options));
        }

        if (string.IsNullOrWhiteSpace(options.ClientId))
        {
            _logger.LogError("OIDC 登录选项校验失败：缺少 ClientId");
            throw new ArgumentException("Client identifier is required.", nameof(options));
        }

        // A configured Port is used as given; only when it is null is a free loopback port probed.
        // The same value goes into redirect_uri and into the result.
        var port = options.Port ?? _callbackServer.GetAvailablePort();
        var redirectUri = $"http://127.0.0.1:{port}{options.RedirectPath}";

        _logger.LogInformation(
            "准备使用回调地址: {RedirectUri}, 端口: {Port}, 路径: {RedirectPath}",
            redirectUri, port, options.RedirectPath);

        // The backchannel bypasses any system or environment proxy, so discovery and token
        // requests go straight to the identity provider.
        var httpHandler = new HttpClientHandler
        {
            UseProxy = false,
            Proxy = null
        };
        
        // The default Scopes join to "openid profile offline_access email". Authorization and token
        // endpoints given in the options are used in place of discovery; left empty, discovery finds them.
        var oidcClientOptions = new OidcClientOptions
        {
            Authority = options.Authority,
            ClientId = options.ClientId,
            ClientSecret = options.ClientSecret,
            RedirectUri = redirectUri,
            Scope = string.Join(" ", options.Scopes),
            Policy = new Policy
            {
                Discovery =
                {
                    RequireHttps = options.RequireHttps,
                    ValidateIssuerName = options.ValidateServerIdentity
                }
            },
            ProviderInformation = string.IsNullOrWhiteSpace(options.AuthorizationEndpoint) ||
                                  string.IsNullOrWhiteSpace(options.TokenEndpoint) ? null : new ProviderInformation
            {
                AuthorizeEndpoint = options.AuthorizationEndpoint,
                TokenEndpoint = options.TokenEndpoint,
                UserInfoEndpoint = options.UserInfoEndpoint,
                IssuerName = options.Authority,
                // OidcClient 7 refuses static provider information without a key set; no identity-token
                // validator is set, so the tokens' signatures are not checked against it.
                KeySet = new Duende.IdentityModel.Jwk.JsonWebKeySet(),
            },
            BackchannelHandler = httpHandler
        };

        var oidcClient = new OidcClient(oidcClientOptions);

        try
        {
            _logger.LogInformation("正在调用 oidcClient.PrepareLoginAsync 获取授权 URL");
            // PrepareLoginAsync generates the state, nonce and PKCE verifier and keeps them in the
            // returned AuthorizeState. That object must be passed back to ProcessResponseAsync for
            // the same login. When ProviderInformation is null, discovery against Authority runs
            // here.
            var authorizeUrlResult = await oidcClient.PrepareLoginAsync();
            
            if (authorizeUrlResult == null)
            {
                _logger.LogError("PrepareLoginAsync 返回 null");
                throw new ArgumentNullException(nameof(authorizeUrlResult), "PrepareLoginAsync returned null");
            }
            
            var authorizeUrl = authorizeUrlResult.StartUrl;
            
            _logger.LogDebug("授权 URL: {AuthorizeUrl}", authorizeUrl);
            _logger.LogInformation("已获取授权 URL，准备打开浏览器进行授权");
            
            // Whatever the callback returns is handed to ProcessResponseAsync as the authorization
            // response, so it must carry the code and state from the redirect.
            var hasAuthorization = await openUrlCallback(authorizeUrl);
            
            // A null or empty reply counts as cancellation and yields a failed result instead of
            // an exception, so callers must check Successful.
            if (hasAuthorization == null || string.IsNullOrEmpty(hasAuthorization))
            {
                _logger.LogWarning("用户取消了授权");
                return new OidcLoginResult
                {
                    Successful = false,
                    Error = "用户取消授权",
                    ErrorDescription = "用户在浏览器中未完成授权",
                    Port = port,
                    IdentityToken = null,
                    AccessToken = null,
                    RefreshToken = null,
                    ExpiresIn = 0,
                    User = null,
                };
            }
            
            _logger.LogInformation("收到授权回调，开始处理授权响应");
            
            // ProcessResponseAsync checks the returned state, redeems the code with the PKCE
            // verifier, and reports protocol errors through IsError rather than by throwing.
            var result = await oidcClient.ProcessResponseAsync(hasAuthorization, authorizeUrlResult);

            _logger.LogDebug(
                "ProcessResponseAsync 返回: IsError={IsError}", 
                result.IsError);
            
            _logger.LogInformation("OIDC 登录处理完成，正在封装结果");

            // ExpiresIn receives the absolute access-token expiry converted to Unix seconds. It is
            // not a lifetime in seconds, unlike ExpiresIn in the refresh and code-exchange
            // results.
            return new OidcLoginResult
            {
                Successful = !result.IsError,
                Error = result.Error,
                ErrorDescription = result.ErrorDescription,
                Port = port,
                IdentityToken = result.IdentityToken,
                AccessToken = result.AccessToken,
                RefreshToken = result.RefreshToken,
                ExpiresIn = result.AccessTokenExpiration.ToUnixTimeSeconds(),
                User = result.User,
            };
        }
        catch (HttpRequestException httpEx)
        {
            _logger.LogError(httpEx, "HTTP 请求异常：无法连接到认证服务器或发生 TLS/SSL 错误 [{HttpStatus}]", httpEx.StatusCode);
            
            // The hint is chosen by substring match on the exception message, so it depends on the
            // runtime's wording. Either way, the exception is rethrown unchanged.
            if (httpEx.Message.Contains("SSL") || httpEx.Message.Contains("TLS") || httpEx.Message.Contains("certificate"))
            {
                _logger.LogError("检测到 TLS/SSL 错误，可能的原因：(1) 证书不受系统信任 (2) 端口映射异常导致连接中断 (3) 中间网络设备篡改 TLS 握手");
            }
            else if (httpEx.Message.Contains("Connection refused") || httpEx.Message.Contains("timed out"))
            {
                _logger.LogError("检测到连接错误，请检查认证服务是否可达、防火墙规则是否开放、网络连接是否通畅");
            }
            
            throw;
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "OIDC 登录过程中发生异常: {Message}", ex.Message);
            // Argument checks sit before the try block, so their ArgumentExceptions skip this
            // logging. Bare throw keeps the original stack trace.
            throw;
        }
    }
}
