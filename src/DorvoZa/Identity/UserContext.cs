namespace DorvoZa.Identity;

/// <summary>
/// 与 DorvoZa 后端 JWT 中自定义声明对齐的不可变用户身份快照。
/// </summary>
/// <param name="Account">登录账号（声明名 <c>account</c>）。</param>
/// <param name="Title">展示用称号（声明名 <c>title</c>）。</param>
/// <param name="UserGuid">用户唯一标识（声明名 <c>user_guid</c>）。</param>
public record UserContext(string Account, string Title, string UserGuid);
