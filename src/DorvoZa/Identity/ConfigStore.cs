namespace DorvoZa.Identity;

/// <summary>
/// Server configuration handed to <see cref="DeviceFlowStore.UseConfig"/>, which only keeps it.
/// </summary>
public sealed class ConfigStore
{
}
