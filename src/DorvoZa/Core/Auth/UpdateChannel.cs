namespace DorvoZa.Core.Auth;

/// <summary>
/// The update channel ReportingBaseUrl.Resolve picks the reporting host by.
/// </summary>
public enum UpdateChannel
{
    Stable,
    Custom
}
