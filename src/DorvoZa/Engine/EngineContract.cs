namespace DorvoZa.Engine;

/// <summary>
/// The engine contract this build speaks; a model set must name exactly this version.
/// </summary>
internal static class EngineContract
{
    internal const int CurrentVersion = 1;
}
