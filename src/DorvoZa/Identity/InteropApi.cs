/*
 * Wraps an IInteropApi store whose read returns the three tokens as a serialized string, and
 * parses that string into AuthSecrets; writes pass the three tokens straight through.
 */
using DorvoZa.Identity.SimHubPerformanceService.Helpers;

namespace DorvoZa.Identity;

public interface IInteropApi
{
    string GetAccessToken();
    string SaveAccessToken(string identityToken, string accessToken, string refreshToken);
}

public class InteropApi
{
    private readonly IInteropApi _win;
    public InteropApi(IInteropApi win)
    {
        _win=win;
    }
    public void UpdateTokens(string identityToken, string accessToken, string refreshToken)
    {
        _win.SaveAccessToken(identityToken, accessToken, refreshToken);
    }
    public AuthSecrets GetAccessToken()
    {
        try
        {
        // Both a null result and any exception yield an empty AuthSecrets, so callers never
        // receive null.
        return JsonHelper.Deserialize<AuthSecrets>(_win.GetAccessToken())??new AuthSecrets();
        }
        catch (Exception e)
        {
            return new AuthSecrets();
        }
    }
}
