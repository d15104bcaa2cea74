namespace DorvoZa.Data;

/// <summary>The API's answer to Identity/Login and Identity/refresh.</summary>
public sealed class LoginResponse
{
    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
}
