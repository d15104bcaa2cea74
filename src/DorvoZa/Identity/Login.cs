/*
 * Implements IInteropApi on the plugin's shared settings object. Saving copies the three tokens
 * into the settings and saves them under the GeneralSettings key. Reading serializes the current
 * tokens into an AuthSecrets string, which InteropApi parses back.
 */
using DorvoZa.Identity.SimHubPerformanceService.Helpers;

namespace DorvoZa.Identity;

public class Login : DorvoZa.Identity.IInteropApi
{
    public string SaveAccessToken(string identityToken, string accessToken, string refreshToken)
    {
        AdminModePlugin.Instance.Settings.AccessToken = accessToken;
        AdminModePlugin.Instance.Settings.RefreshToken = refreshToken;
        AdminModePlugin.Instance.Settings.IdentityToken = identityToken;
        AdminModePlugin.Instance.SaveCommonSettings("GeneralSettings", AdminModePlugin.Instance.Settings);
        // InteropApi.UpdateTokens ignores this returned string.
        return "1";
    }
    public string GetAccessToken()
    {
        var secret = new AuthSecrets
        {
            AccessToken = AdminModePlugin.Instance.Settings.AccessToken,
            RefreshToken = AdminModePlugin.Instance.Settings.RefreshToken,
            IdentityToken = AdminModePlugin.Instance.Settings.IdentityToken
        };
        return secret.Serialize();
    }
}
