using System.Text.Json;

namespace DorvoZa.Identity.Protocol;

/// <summary>One message on the /callback channel: type, request id and payload.</summary>
public sealed class IpcMessage
{
    public string? t { get; set; }
    public string? id { get; set; }
    public object? p { get; set; }
}

public enum IpcKind
{
    WhoAmI,
    Hello,
    Logout,
    Close,
    FlushTokens,
    GetSigningPublicKeys,
    RestartWithRegeneratedKeys,
    RevokeAllTokens,
    LoggedIn,
    LoggedOut,
    Exit
}

public static class IpcKindExtensions
{
    /// <summary>The wire name of a kind: "who_am_i", "flush_tokens", ...</summary>
    public static string ToMessageType(this IpcKind kind) => JsonNamingPolicy.SnakeCaseLower.ConvertName(kind.ToString());
}
