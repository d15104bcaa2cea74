/*
 * Wraps an identity HTTP API and an OIDC sign-in behind one service. Password and code logins POST
 * JSON to paths under the trimmed base URL. They map failure status codes to localized messages
 * thrown as DorvozaAuthenticationException, and turn the shared LoginResponse body into a
 * LoginResult. The OIDC path builds an OidcClient whose DefaultSystemBrowser catches the callback
 * on port 45000, then reads email, displayName and role claims from the returned identity token.
 * Authority is read when StartOidcLoginAsync builds its options, so it has to be set first.
 */
using System;
using System.IdentityModel.Tokens.Jwt;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using DorvoZa.Identity.Abstractions;
using DorvoZa.Identity.Contracts;
using LoginResult = DorvoZa.Identity.Abstractions.LoginResult;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using IdentityModel.OidcClient.HttpListener;

namespace DorvoZa.Identity;

/// <summary>
/// DorvoZa 身份认证服务 — 对接 Identity API 服务器。
/// 支持三种认证方式: 邮箱密码、邮箱验证码、OIDC 扫码登录。
/// </summary>
public class AuthenticationService : IDorvoZaAuthenticationService
{
    /// <summary>
    /// One HttpClient is created per service instance and reused by every request method.
    /// </summary>
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Stored without a trailing slash so the "/api/..." paths join with exactly one slash.
    /// </summary>
    private readonly string _baseUrl;

    /// <summary>
    /// OIDC 登录结果（存储 PKCE state）。
    /// </summary>
    private OidcLoginResult? _oidcResult;

    /// <summary>
    /// 客户端应用名称。
    /// </summary>
    public string ClientName { get; } = "DorvoZa WPF";

    /// <summary>
    /// 重定向应用名称。
    /// </summary>
    public string RedirectName { get; } = "DorvoZa";

    /// <summary>
    /// OIDC 客户端 ID。
    /// </summary>
    public string ClientId { get; } = "<client-id>";

    /// <summary>
    /// Copied into the OIDC options and into the returned AuthorizeUrl; empty until a caller
    /// assigns it.
    /// </summary>
    public string Authority { get; set; } = string.Empty;

    /// <summary>创建身份认证服务实例。</summary>
    /// <param name="baseUrl">Identity API 基础地址。</param>
    public AuthenticationService(string baseUrl)
    {
        // A base of "srv/" becomes "srv", so the password login posts to "srv/api/email/login".
        _baseUrl = baseUrl.TrimEnd('/');
        _httpClient = new HttpClient();
    }

    /// <summary>
    /// 邮箱密码登录：向服务器 POST 凭据，返回 JWT。
    /// </summary>
    public async Task<LoginResult> LoginAsync(string email, string password)
    {
        // PostAsJsonAsync serializes with web defaults, so the anonymous object goes out as
        // camelCase "email" and "password".
        var response = await _httpClient.PostAsJsonAsync($"{_baseUrl}/api/email/login",
            new { Email = email, Password = password });

        if (!response.IsSuccessStatusCode)
        {
            // Only 401 and 403 get specific messages; any other non-success code, such as 500,
            // falls to the generic retry message.
            var err = response.StatusCode switch
            {
                System.Net.HttpStatusCode.Unauthorized => "邮箱或密码错误",
                System.Net.HttpStatusCode.Forbidden => "该账户已被禁用",
                _ => "登录失败，请稍后重试"
            };
            throw new DorvozaAuthenticationException(err);
        }

        var dto = await response.Content.ReadFromJsonAsync<LoginResponse>();
        // The body is assumed present and complete; a null body throws NullReferenceException
        // rather than DorvozaAuthenticationException.
        return new LoginResult(dto!.Token!, dto.Email!, dto.DisplayName!, dto.Role!);
    }

    /// <summary>
    /// 邮箱验证码 — 第一步：发送验证码到邮箱。
    /// </summary>
    public async Task<SendCodeResult> SendVerificationCodeAsync(string email, string purpose)
    {
        var response = await _httpClient.PostAsJsonAsync($"{_baseUrl}/api/verify/send",
            new { Email = email, Purpose = purpose });

        if (!response.IsSuccessStatusCode)
        {
            // Only 429 is singled out as rate limiting; every other failure gets the generic
            // send-failed message.
            var err = response.StatusCode switch
            {
                System.Net.HttpStatusCode.TooManyRequests => "请求过于频繁，请稍后再试",
                _ => "发送验证码失败"
            };
            throw new DorvozaAuthenticationException(err);
        }

        var dto = await response.Content.ReadFromJsonAsync<SendCodeResponse>();
        // ExpiresInSeconds is a non-nullable int, so a body without that field yields 0.
        return new SendCodeResult(dto!.Message!, dto.ExpiresInSeconds);
    }

    /// <summary>
    /// 邮箱验证码 — 第二步：验证码登录，返回 JWT。
    /// </summary>
    public async Task<LoginResult> LoginWithEmailCodeAsync(string email, string code)
    {
        var response = await _httpClient.PostAsJsonAsync($"{_baseUrl}/api/verify/login",
            new { Email = email, Code = code });

        if (!response.IsSuccessStatusCode)
        {
            // Here 401 covers both a wrong and an expired code, since the server answers both the
            // same way.
            var err = response.StatusCode switch
            {
                System.Net.HttpStatusCode.Unauthorized => "验证码错误或已过期",
                System.Net.HttpStatusCode.Forbidden => "该账户已被禁用",
                _ => "验证码登录失败"
            };
            throw new DorvozaAuthenticationException(err);
        }

        var dto = await response.Content.ReadFromJsonAsync<LoginResponse>();
        return new LoginResult(dto!.Token!, dto.Email!, dto.DisplayName!, dto.Role!);
    }

    /// <summary>
    /// OIDC 扫码登录：调用 OidcClient 打开浏览器，返回授权 URL + PKCE 信息。
    /// </summary>
    public async Task<OidcStartResult> StartOidcLoginAsync()
    {
        var redirectHost = "127.0.0.1";
        var redirectPort = GetAvailablePort();
        var redirectUri = $"http://{redirectHost}:45000/sso";
        if (redirectPort == 45000)
            redirectUri = "http://127.0.0.1:45000/sso";

        _oidcResult = null;
        // LoadProfile makes OidcClient also fetch the userinfo endpoint after the token exchange.
        var options = new OidcClientOptions
        {
            Authority = Authority,
            ClientId = ClientId,
            Scope = "openid profile email",
            RedirectUri = redirectUri,
            Browser = new DefaultSystemBrowser(45000),
            LoadProfile = true,
        };

        var oidcClient = new OidcClient(options);
        _oidcResult = null;

        // This call drives the whole flow: DefaultSystemBrowser opens the browser and waits for
        // the callback, then OidcClient processes the response it returns.
        var result = await oidcClient.LoginAsync(new LoginRequest
        {
            // OidcClient 7 has no ResponseMode option: form_post is asked for on the authorize request.
            FrontChannelExtraParameters = new Duende.IdentityModel.Client.Parameters { { "response_mode", "form_post" } }
        });

        if (result.IsError)
            throw new DorvozaAuthenticationException($"OIDC 登录错误: {result.Error}");

        if (!result.IsError)
        {
            // The constructor only decodes the identity token's payload; it does not check the
            // signature or lifetime.
            var Jwt = new JwtSecurityToken(result.IdentityToken);
            // A repeated claim type keeps its first value, and each lookup below throws
            // KeyNotFoundException if email, displayName, role or exp is absent.
            var token = Jwt.Claims.GroupBy(c => c.Type).ToDictionary(g => g.Key, g => g.First().Value);
            // exp is Unix seconds, parsed as long and shown in local time; a non-numeric exp makes
            // long.Parse throw FormatException.
            Console.WriteLine(
                $"Login success! Email: {token["email"]}, " +
                $"DisplayName: {token["displayName"]}, " +
                $"Role: {token["role"]}\n" +
                $"Expires In: {DateTimeOffset.FromUnixTimeSeconds(long.Parse(token["exp"])).LocalDateTime}");
            var Authresult = new LoginResult(result.IdentityToken, token["email"], token["displayName"], token["role"]);
            // Completion is an already finished task, because the login has completed by the time
            // this result is built.
            return new OidcStartResult(AuthorizeUrl: $"{Authority}/oauth/{Authority}/challenge",
                RedirectUri: redirectUri,
                Completion: Task.FromResult(Authresult));
        }
        throw new DorvozaAuthenticationException($"OIDC 登录失败: {result.Error}");
    }

    /// <summary>
    /// OIDC 扫码登录：客户端将授权码发回服务器换取 JWT。
    /// 生成 PKCE code_verifier 并随请求发送。
    /// </summary>
    public async Task<LoginResult> CompleteOidcLoginAsync(string authorizationCode)
    {
        // A fresh verifier is generated on each call and sent alongside the authorization code.
        var state = GenerateCodeVerifier();

        var response = await _httpClient.PostAsJsonAsync($"{_baseUrl}/api/oauth/token",
            new
            {
                authorization_code = authorizationCode,
                client_id = ClientId,
                redirect_uri = $"http://{Environment.MachineName}:45000/oauth/redirect",
                code_verifier = state
            });

        if (!response.IsSuccessStatusCode)
        {
            // 400 is read as an invalid or already used code; other failures get the generic
            // exchange message.
            var err = response.StatusCode switch
            {
                System.Net.HttpStatusCode.BadRequest => "授权失败，授权码无效或已被使用",
                _ => "换取令牌失败"
            };
            throw new DorvozaAuthenticationException(err);
        }

        var dto = await response.Content.ReadFromJsonAsync<LoginResponse>();
        return new LoginResult(dto!.Token!, dto.Email!, dto.DisplayName!, dto.Role!);
    }

    /// <summary>
    /// 获取当前认证状态 — 服务器可用性、用户数等。
    /// </summary>
    public async Task<IdentityStatus> GetStatusAsync()
    {
        // Passing explicit options replaces the web defaults, so case-insensitive matching is
        // switched on here by hand.
        var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        var response = await _httpClient.GetAsync($"{_baseUrl}/api/status");
        if (!response.IsSuccessStatusCode)
            throw new DorvozaAuthenticationException("无法获取认证服务状态");

        var dto = await response.Content.ReadFromJsonAsync<IdentityStatusDto>(options);
        Console.WriteLine(dto!.IsHealthy);
        return new IdentityStatus(dto.IsHealthy);
    }

    /// <summary>
    /// Probes the port by binding a TcpListener on loopback, then releases it at once. For a
    /// nonzero preferred port, both the success path and the catch path return preferred; only
    /// preferred = 0 would return an OS-chosen port.
    /// </summary>
    private static int GetAvailablePort(int preferred = 45000)
    {
        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, preferred);
        try
        {
            listener.Start();
            var port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port == preferred ? preferred : port;
        }
        catch
        {
            // Stop runs here too, so a failed Start never leaves the socket held.
            listener.Stop();
            return preferred;
        }
    }

    /// <summary>PKCE code_verifier: 43个字符的随机Base64字符串。</summary>
    private static string GenerateCodeVerifier()
    {
        // 32 random bytes encode to 44 Base64 characters ending in one '='. Trimming leaves 43,
        // and swapping '+' and '/' for '-' and '_' keeps the verifier within PKCE's allowed
        // characters.
        using var rng = RandomNumberGenerator.Create();
        var bytes = new byte[32];
        rng.GetBytes(bytes);
        return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
    }
}

#region 服务器 DTO

/// <summary>登录响应（邮箱密码 / 邮箱验证码 / OIDC 共用）。</summary>
file class LoginResponse
{
    /// <summary>
    /// All fields are nullable, and callers dereference them with '!'.
    /// </summary>
    public string? Token { get; set; }
    public string? Email { get; set; }
    public string? DisplayName { get; set; }
    public string? Role { get; set; }
}

/// <summary>发送验证码响应。</summary>
file class SendCodeResponse
{
    public string? Message { get; set; }
    public int ExpiresInSeconds { get; set; }
}

#endregion

#region 自定义异常

/// <summary>身份认证操作失败。</summary>
public class DorvozaAuthenticationException : Exception
{
    /// <inheritdoc />
    public DorvozaAuthenticationException(string message) : base(message) { }
    /// <inheritdoc />
    public DorvozaAuthenticationException(string message, Exception ex) : base(message, ex) { }
}

#endregion
