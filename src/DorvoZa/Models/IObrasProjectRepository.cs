/*
 * Contract for storing project JSON by name: async list, load (which may return null), save (which
 * returns a location string) and delete, plus synchronous export to a file and import from one.
 */
namespace DorvoZa.Models;

public interface IObrasProjectRepository
{
    Task<List<string>> ListProjectsAsync(CancellationToken cancellationToken);

    Task<string?> LoadAsync(string projectName, CancellationToken cancellationToken);

    Task<string> SaveAsync(string projectName, string json, CancellationToken cancellationToken);

    string ExportToFile(string projectName, string outputPath);

    string ImportFromFile(string inputPath);

    Task DeleteAsync(string projectName, CancellationToken cancellationToken);
}
