namespace DorvoZa.UI.Services;

/// <summary>Where the desktop app keeps its sign-in tokens.</summary>
public interface IAuthenticationStorage
{
}
