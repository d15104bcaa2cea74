/*
 * Stores obras project JSON through the LibraryIndex edge calls, keyed by the license code and
 * fingerprint read from the license-state accessor at the start of each call. Each network
 * operation first requires a configured Supabase runtime and a non-blank code and fingerprint, and
 * otherwise throws InvalidOperationException before any request is made. Export to a file and
 * import from one throw NotSupportedException.
 */
using System.Security.Cryptography;
using System.Text.Json;
using DorvoZa.Models;
using DorvoZa.Services;

namespace DorvoZa.Persistence;

public sealed class SupabaseObrasProjectRepository : IObrasProjectRepository
{
    private readonly ILicenseStateAccessor _accessor;

    public SupabaseObrasProjectRepository(ILicenseStateAccessor accessor)
    {
        _accessor = accessor;
    }

    public async Task<List<string>> ListProjectsAsync(CancellationToken cancellationToken)
    {
        var state = _accessor.GetState();
        if (!state.SupabaseConfigured || string.IsNullOrWhiteSpace(state.LicenseCode) || string.IsNullOrWhiteSpace(state.Fingerprint))
        {
            throw new InvalidOperationException("Supabase runtime is not configured for obras save.");
        }

        // An edge failure does not throw here; it comes back as an empty list.
        return await LibraryIndex.ListProjectsAsync(state.LicenseCode, state.Fingerprint, cancellationToken);
    }

    public async Task<string?> LoadAsync(string projectName, CancellationToken cancellationToken)
    {
        var state = _accessor.GetState();
        if (!state.SupabaseConfigured || string.IsNullOrWhiteSpace(state.LicenseCode) || string.IsNullOrWhiteSpace(state.Fingerprint))
        {
            throw new InvalidOperationException("Supabase runtime is not configured for obras load.");
        }

        // null covers both a failed request and a project that has no stored JSON.
        return await LibraryIndex.LoadProjectAsync(state.LicenseCode, state.Fingerprint, projectName, cancellationToken);
    }

    public async Task<string> SaveAsync(string projectName, string json, CancellationToken cancellationToken)
    {
        var state = _accessor.GetState();
        if (!state.SupabaseConfigured || string.IsNullOrWhiteSpace(state.LicenseCode) || string.IsNullOrWhiteSpace(state.Fingerprint))
        {
            throw new InvalidOperationException("Supabase runtime is not configured for obras save.");
        }

        // LibraryIndex throws when the upsert fails, so the location below is returned only after
        // the server replied ok.
        await LibraryIndex.UpsertProjectAsync(state.LicenseCode, state.Fingerprint, projectName, json, cancellationToken);
        return $"supabase://license_obras/{state.LicenseCode}/{projectName}";
    }

    public string ExportToFile(string projectName, string outputPath)
    {
        throw new NotSupportedException("Export not applicable for Supabase-backed obras storage.");
    }

    public string ImportFromFile(string inputPath)
    {
        throw new NotSupportedException("Import not applicable for Supabase-backed obras storage.");
    }

    public async Task DeleteAsync(string projectName, CancellationToken cancellationToken)
    {
        var state = _accessor.GetState();
        if (!state.SupabaseConfigured || string.IsNullOrWhiteSpace(state.LicenseCode) || string.IsNullOrWhiteSpace(state.Fingerprint))
        {
            throw new InvalidOperationException("Supabase runtime is not configured for obras delete.");
        }

        // A failed delete throws InvalidOperationException carrying the server's reason.
        await LibraryIndex.DeleteProjectAsync(state.LicenseCode, state.Fingerprint, projectName, cancellationToken);
    }
}
