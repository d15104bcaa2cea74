using DorvoZa.Identity.Models;
using DorvoZa.Identity.Strategies;

namespace DorvoZa.Identity;

/// <summary>The Okta membership client: sign-in, tools, downloads, refresh and revoke.</summary>
public interface IIdentityClient
{
    Task<List<Tool>?> AuthenticateAsync(AuthMode authMode, LoginInput? input, ResourceDownloadStrategy downloadStrategy);
    Task<Payload?> DownloadAsync(Resource resource, ResourceDownloadStrategy downloadStrategy);
    Task<string?> RefreshAsync();
    Task RevokeAsync();
    Task<List<Tool>?> GetToolsAsync(ResourceDownloadStrategy downloadStrategy);
}

public class OktaLoginException(string message) : Exception(message);

public static class HttpContentExtensions
{
    /// <summary>Writes the (buffered) body to the file.</summary>
    public static void ReadAsFile(this HttpContent content, string path, long? contentLength) =>
        File.WriteAllBytes(path, content.ReadAsByteArrayAsync().GetAwaiter().GetResult());
}
