namespace SSOServer.Data.DAL;

/// <summary>
/// A redirect URI registered for an application.
/// </summary>
public class RedirectUri
{
    public string Uri { get; set; } = null!;
}
