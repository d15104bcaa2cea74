namespace DorvoZa.Identity;

/// <summary>
/// OIDC 登录配置选项
/// </summary>
public class OidcLoginOptions
{
    /// <summary>
    /// 身份提供商(IdP)的基础URL，作为配置模型的别名属性
    /// 这是 Authority 属性的配置绑定入口
    /// </summary>
    public string? IdProvider
    {
        // This is a write-only alias that overwrites Authority. A null value is still stored,
        // since '!' only silences the compiler warning.
        set => Authority = value!;
    }
    
    /// <summary>
    /// IdP 客户端ID
    /// </summary>
    public string? ClientId { get; set; }

    /// <summary>
    /// IdP 客户端密钥（可选）
    /// 部分场景会使用 client_secret 进行直接换取 access_token
    /// </summary>
    public string? ClientSecret { get; set; }

    /// <summary>
    /// 期望认证服务器返回并由本客户端使用的作用域列表
    /// 默认值为 `["openid", "profile", "offline_access", "email"]`
    /// </summary>
    public string[] Scopes { get; set; } = ["openid", "profile", "offline_access", "email"];

    /// <summary>
    /// 是否强制使用 HTTPS（默认 true）
    /// </summary>
    public bool RequireHttps { get; set; } = true;

    /// <summary>
    /// 是否校验服务端识别（issuer/discovery 相关）（默认 true）
    /// </summary>
    public bool ValidateServerIdentity { get; set; } = true;

    /// <summary>
    /// 回调路径
    /// 默认值为 "/callback"，对应于 http://127.0.0.1:{port}/callback
    /// </summary>
    public string RedirectPath { get; set; } = "/callback";

    /// <summary>
    /// 本地回调端口
    /// 若为 null，则从系统临时可用端口中自动获取一个
    /// </summary>
    public int? Port { get; set; }

    /// <summary>
    /// OIDC 认证服务器的 Issuer 地址
    /// 用于 .well-known 自动发现
    /// </summary>
    public string? Authority { get; set; }
    
    /// <summary>
    /// OAuth2 授权端点
    /// 如已通过 discovery 获取可留空
    /// </summary>
    public string? AuthorizationEndpoint { get; set; }
    
    /// <summary>
    /// OAuth2 Token 交换端点
    /// 如已通过 discovery 获取可留空
    /// </summary>
    public string? TokenEndpoint { get; set; }
    
    /// <summary>
    /// OIDC UserInfo 端点
    /// 如已通过 discovery 获取可留空
    /// </summary>
    public string? UserInfoEndpoint { get; set; }
    
    /// <summary>
    /// 是否使用 HTTPS（可选，用于构造 redirect）
    /// </summary>
    public bool UseHttps { get; set; } = true;
    
}
