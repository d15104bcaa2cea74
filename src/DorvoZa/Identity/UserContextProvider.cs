/*
 * Rebuilds a UserContext from the claims of the provider's last login result on every read of
 * CurrentUser or IsLoggedIn; nothing is cached.
 */
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

/// <summary>
/// 读取 OIDC 已写入的身份 Claim，并还原为 <see cref="UserContext"/>。
/// </summary>
public class UserContextProvider : IUserContextProvider
{
    private readonly OidcClientIdentityProvider _oidcProvider;

    /// <summary>
    /// 绑定 OIDC 客户端；本类自身从不写入领域字段。
    /// </summary>
    public UserContextProvider(OidcClientIdentityProvider oidcProvider)
    {
        _oidcProvider = oidcProvider;
    }

    /// <inheritdoc />
    public UserContext? CurrentUser => GetCurrent();

    /// <inheritdoc />
    public bool IsLoggedIn => GetCurrent() is not null;

    private UserContext? GetCurrent()
    {
        var loginResult = _oidcProvider.LastLoginResult;
        if (loginResult is null || loginResult.IsError)
            return null;

        var claims = loginResult.User?.Claims;
        if (claims == null) return null;

        // When a claim type appears more than once, the first claim of that type is taken.
        string? Account = claims.FirstOrDefault(c => c.Type == "account")?.Value;
        string? Title = claims.FirstOrDefault(c => c.Type == "title")?.Value;
        string? UserGuid = claims.FirstOrDefault(c => c.Type == "user_guid")?.Value;

        // All three claims are required: if any one is missing, the user counts as not logged in,
        // even after a successful login.
        if (Account is null || Title is null || UserGuid is null)
            return null;

        return new UserContext(Account, Title, UserGuid);
    }
}
