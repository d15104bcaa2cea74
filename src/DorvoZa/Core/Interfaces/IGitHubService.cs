namespace DorvoZa.Core.Interfaces;

/// <summary>Implemented by GitHubService; nothing calls through it yet.</summary>
public interface IGitHubService
{
}
