namespace DorvoZa.Identity.Providers;

/// <summary>
/// The platforms an external sign-in can come from.
/// </summary>
public enum ExternalLoginType
{
    Google,
    Microsoft,
    Apple
}
