/*
 * Signs a user in through an OpenID Connect provider and stores the resulting tokens in
 * LocalCache. It later calls the provider's server with the cached access token. Authorization
 * performs the login and writes the cache. UserInfo and Validate load that cache first and return
 * null or false when it is absent, so a successful earlier login is required before either reaches
 * the network. LoginBrowser is an IBrowser exposing its LoginResult as a settable property, which
 * it returns instead of opening a browser.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Duende.IdentityModel;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Gardedor.CS.Machine.Integrations.Configuration.Identity.Model;
using Gardedor.CS.Machine.Integrations.Identity.Model;
using Gardedor.CS.Machine.Integrations.Network;
using Gardedor.CS.Machine.Telemetry.Logger;

namespace Gardedor.CS.Machine.Integrations.Identity.Implementation;

public class IdentityService
{
    private readonly IdentitySettings _settings;
    private OidcClient _oidcClient;
    
    public delegate void ErrorHandler();

    private readonly LoginBrowser? _loginBrowser;
    
    /// <summary>
    /// Creates one OidcClient from the settings. Scopes are joined with spaces, so ["openid",
    /// "profile"] becomes "openid profile". LoadProfile also loads userinfo claims into the login
    /// result's User.
    /// </summary>
    public IdentityService(IdentitySettings settings)
    {
        _settings = settings;
        var options = new OidcClientOptions
        {
            Authority      = _settings.OIDC.Authority,
            ClientId       = _settings.OIDC.ClientId,
            Scope          = string.Join(" ", _settings.OIDC.Scopes),
            RedirectUri    = _settings.OIDC.Redirect,
            PostLogoutRedirectUri = _settings.OIDC.RedirectLogout,
            LoadProfile    = true,
            Browser        = new DefaultBrowser()
        };
        _oidcClient = new OidcClient(options);
    }

    /// <summary>
    /// Yields true only when tokens were obtained and cached. Exceptions from LoginAsync, timeouts
    /// included, are logged and give false. A cache that already exists is logged, and a successful
    /// login replaces it.
    /// </summary>
    public async Task<bool> Authorization()
    {
        LocalCache serverLocal = LocalCache.Load();
        if (serverLocal != null)
        {
            Log.Server.Info("已存在认证信息：UserName：[{0}]，UserID：[{1}]",serverLocal.UserName,serverLocal.UserID);
        }
        Log.Server.Verbose("登录配置：{0}", JsonSerializer.Serialize(_oidcClient.Options,new JsonSerializerOptions
        {
            WriteIndented = true,
            PropertyNameCaseInsensitive = true
        }));
        int port = Extension.FindAvailablePort();
        LoginResult loginResult;
        try
        {
            loginResult = await _oidcClient.LoginAsync(new LoginRequest
            {
                BrowserDisplayMode = DisplayMode.Hidden,
                BrowserTimeout = 500,
            });
        }
        catch (TimeoutException e)
        {
            Log.Server.Error(e.Message);
            return false;
        }
        catch (Exception e)
        {
            Log.Server.Error(e, "获取身份认证结果异常");
            return false;
        }
        // With a LoginBrowser attached, the result is assigned to IValue, success is judged from
        // it, and nothing is cached.
        if (_loginBrowser != null)
        {
            _loginBrowser.IValue = loginResult;
            return _loginBrowser.IValue is { IsError: false };
        }
        if(loginResult.IsError){
            Log.Server.Error("授权请求失败：{Error}",loginResult.Error);
            return false;
        }
        // Stores the subject claim as UserID next to the three tokens. UserInfo and Validate later
        // read these back.
        new LocalCache()
        {
            AccessToken = loginResult.AccessToken!,
            RefreshToken = loginResult.RefreshToken!,
            IdentityToken = loginResult.IdentityToken!,
            UserID = loginResult.User.FindFirst(JwtClaimTypes.Subject)?.Value!,
            UserName = loginResult.User.Identity!.Name!
        }.Save();
        return true;
    }

    /// <summary>
    /// Static, relying only on the cache and the shared server address. Returns null if nothing is
    /// cached or the response is not a success. Missing JSON fields become empty strings.
    /// </summary>
    public static async Task<UserInfo> UserInfo()
    {
        LocalCache? local = LocalCache.Load();
        if (local == null)
        {
            Log.Server.Error("本地用户凭证无效");
            return null;
        }
        using var client = new HttpClient();
        client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", local.AccessToken);

        var response = await client.GetAsync(new Uri(new Uri(IdentitySettings.Server), "/connect/userinfo"));
        if (!response.IsSuccessStatusCode)
        {
            return null;
        }

        string jsonString = await response.Content.ReadAsStringAsync();

// 2. 反序列化 JSON
        JsonDocument doc = JsonDocument.Parse(jsonString);
        JsonElement root = doc.RootElement;

// 3. 使用 TryGetProperty 安全读取字段
        string sub = root.TryGetProperty("sub", out var s) ? s.GetString() : "";
        string phoneNumber = root.TryGetProperty("phone_number", out var pn) ? pn.GetString() : "";
        string preferredUsername = root.TryGetProperty("preferred_username", out var un) ? un.GetString() : "";

// 4. 创建自定义对象
        return new UserInfo()
        {
            Sub = sub,
            PhoneNumber = phoneNumber,
            PreferredUsername = preferredUsername
        };
    }

    /// <summary>
    /// A new 2048-bit key pair per instance. Validate sends only the public key.
    /// </summary>
    private RSA _RSAProvider = RSA.Create(2048);
    /// <summary>
    /// Sends the cached token, the public key and a timestamp to validate-extend, and returns the
    /// "valid" field of the response. Returns false before any request when the cache is absent.
    /// </summary>
    public async Task<bool> Validate()
    {
        byte[] key = _RSAProvider.ExportRSAPublicKey();
        
        LocalCache? cache = LocalCache.Load();
        if (cache == null)
        {
            return false;
        }
        using var httpClient = new HttpClient();
        // ToFileTime gives UTC time as 100-nanosecond ticks since 1601.
        var requestData = new
        {
            Token = cache?.AccessToken.ToBase64(),
            Receive = key.ToBase64(),
            Time = DateTime.Now.ToFileTime(),
        };
        HttpRequestMessage request = new HttpRequestMessage()
        {
            Method = HttpMethod.Post,
            Content = new StringContent(JsonSerializer.Serialize(requestData),Encoding.Default,"application/json"),
        };
        // Clearing CharSet removes the charset parameter, leaving Content-Type as plain
        // application/json.
        request.Content.Headers.ContentType.CharSet = "";
        request.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", cache.AccessToken);
        request.RequestUri = new Uri(new Uri(IdentitySettings.Server),"/connect/validate-extend");
        HttpResponseMessage httpProxiedResponse = await httpClient.SendAsync(request);
        string json = await httpProxiedResponse.Content.ReadAsStringAsync();
        // Takes the first top-level property named exactly "valid".
        JsonProperty jsonValidStatus = JsonDocument.Parse(json).RootElement.EnumerateObject().FirstOrDefault(p=>p.NameEquals("valid"));
        return jsonValidStatus.Value.GetBoolean();;
    }
}

/// <summary>
/// Holds a LoginResult in IValue and returns it, converted through its string form into a
/// BrowserResult.
/// </summary>
public class LoginBrowser:IBrowser
{
    public LoginBrowser(string? value)
    {
        // IValue is non-null from construction on.
        IValue = new LoginResult(value);
    }

    public LoginResult? IValue { get; set; } = null;

    /// <summary>
    /// The pool task loops until IValue is set, then deserializes its ToString output.
    /// </summary>
    public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
    {
        return Task<BrowserResult>.Factory.StartNew(() =>
        {
            while(IValue is null) {}
            return JsonSerializer.Deserialize<BrowserResult>(IValue.ToString());
        }, cancellationToken);
    }
}
