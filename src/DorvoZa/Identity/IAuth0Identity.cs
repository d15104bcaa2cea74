using Duende.IdentityModel.Client;

namespace DorvoZa.Identity;

/// <summary>
/// Both methods take the user name as given, with no normalisation.
/// </summary>
public interface IAuth0Identity
{
    /// <summary>
    /// 通过资源拥有者密码模式登录 Auth0（适合 CLI 场景）。
    /// </summary>
    Task<TokenResponse> LoginAsync(string username, string password);

    /// <summary>
    /// 根据用户名解析本地用户ID。
    /// </summary>
    Task<string> ResolveUserIdAsync(string username);
}
