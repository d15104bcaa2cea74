namespace DorvoZa.Identity.Infastructure.Auth
{
    /// <summary>Implemented by MsalHttpClientAdapter; nothing calls through it yet.</summary>
    public interface IMsalHttpClient
    {
    }
}
