using System.Threading.Channels;

namespace DorvoZa.Identity;

/// <summary>
/// State of the GitHub/Discord sponsor-licence sidecar (AuthService, EmbeddedBrowser, GithubAuthService,
/// DiscordAuthService); whoever hosts these parts sets what they read here.
/// </summary>
static partial class Program
{
    /// <summary>The service that pushes the Server-Sent Events to the UI.</summary>
    public static AuthService AuthService { get; set; } = null!;

    /// <summary>Completes when the browser has come back to the sidecar; faulted when the sign-in failed.</summary>
    public static Task AuthCompleteTask { get; set; } = Task.CompletedTask;

    /// <summary>The URL the browser came back with (code and state in its query).</summary>
    public static string? LoginResultUrl { get; set; }

    /// <summary>The local licence file (the last /auth/me answer).</summary>
    public static string LicensePath { get; set; } = Path.Combine(AppContext.BaseDirectory, "license.json");

    /// <summary>The UI's open Server-Sent-Events connections; each gets the next message, then is closed.</summary>
    public static List<SseConnection> SseConnections { get; } = [];

    /// <summary>The subscription back end (scheme and host) that answers /auth/me.</summary>
    public static string? AUTH_BACKEND_HOSTNAME { get; set; } = Environment.GetEnvironmentVariable("AUTH_BACKEND_HOSTNAME");

    /// <summary>The login the UI asked for (its provider names the token kind sent to /auth/me).</summary>
    public static AuthLoginData? AccessToken { get; set; }

    /// <summary>The sidecar's own address, where GitHub and Discord send the browser back.</summary>
    public static string CallbackBaseUrl { get; set; } = "http://localhost:7979";

    public static string BuildGitHubRedirectUri() => $"{CallbackBaseUrl}/auth/github/callback";

    public static string BuildDiscordRedirectUri() => $"{CallbackBaseUrl}/auth/discord/callback";

    public static string? CachedGitHubLogin { get; set; }

    public static bool IsSponsor { get; set; }

    public sealed record SseConnection(ChannelWriter<string> Responses);
}
