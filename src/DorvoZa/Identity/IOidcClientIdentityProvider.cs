using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

/// <summary>
/// 暴露底层 <see cref="OidcClient"/> 实例，便于统一发起浏览器授权与刷新登录。
/// </summary>
public interface IOidcClientIdentityProvider
{
    /// <summary>Duende OIDC 客户端单例（在后台线程上串行化使用）。</summary>
    OidcClient Client { get; }

    /// <summary>宿主最近一次登录（<see cref="OidcClient.LoginAsync"/> / <see cref="OidcClient.ProcessResponseAsync"/>）的结果；未登录时为 <see langword="null"/>。</summary>
    LoginResult? LastLoginResult { get; set; }
}
