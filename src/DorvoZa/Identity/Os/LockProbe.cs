using System.Text.Json;
using DorvoZa.Identity.Protocol;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Os;

/// <summary>
/// The single-instance lock file and the registration the primary broker writes beside it.
/// </summary>
public static class LockProbe
{
    public static string LockPath => Path.Combine(UiSettings.GetOutDir(), "identity.lock");
    public static string RegistrationPath => Path.Combine(UiSettings.GetOutDir(), "identity.json");

    public static IdentityRegistration? ReadRegistration()
    {
        try { return JsonSerializer.Deserialize<IdentityRegistration>(File.ReadAllText(RegistrationPath)); }
        catch (Exception e) when (e is IOException or JsonException or UnauthorizedAccessException) { return null; }
    }

    /// <summary>True when the registered primary is the given instance.</summary>
    public static bool IsOwned(Guid instanceId) => ReadRegistration()?.InstanceId == instanceId;
}
