namespace DorvoZa.Identity.Errors;

/// <summary>
/// Why a logbook request failed.
/// </summary>
public enum SocketErrors
{
    LoginFailed,
    FailedToGetLogbooks
}
