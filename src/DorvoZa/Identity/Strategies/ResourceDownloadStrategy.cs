/*
 * Holds the file path where DownloadAsync writes content of 200 OK responses.
 */
namespace DorvoZa.Identity.Strategies;

public class ResourceDownloadStrategy(string path)
{
    public string Path { get; } = path;
}
