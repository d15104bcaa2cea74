namespace DorvoZa.UI.Services;

/// <summary>The desktop app's settings service, handed to the identity and update services.</summary>
public class AppSettingsService
{
}
