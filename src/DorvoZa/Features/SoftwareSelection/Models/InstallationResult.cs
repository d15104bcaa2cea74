namespace DorvoZa.Features.SoftwareSelection.Models;

/// <summary>
/// Outcome of SelfInstallationManager.InstallAsync/UninstallAsync.
/// </summary>
public class InstallationResult
{
    public bool Success { get; private init; }
    public string? Version { get; private init; }
    public string? Message { get; private init; }

    public static InstallationResult SuccessResult(string? version = null, string? message = null) =>
        new() { Success = true, Version = version, Message = message };

    public static InstallationResult Failure(string message) =>
        new() { Success = false, Message = message };
}
