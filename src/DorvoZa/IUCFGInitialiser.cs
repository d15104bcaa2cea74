namespace DorvoZa;

/// <summary>
/// Where the application keeps its data and under which name; null values fall back to the defaults in Paths.
/// </summary>
public interface IUCFGInitialiser
{
    string? AppDataPath { get; }

    string? AppName { get; }
}
