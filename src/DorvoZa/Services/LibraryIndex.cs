/*
 * Wraps the obras-list, obras-load, obras-upsert and obras-delete edge actions, each posting the
 * license code and fingerprint plus the project name or JSON where needed. List and load turn a
 * failed reply into an empty list or null. Upsert and delete throw InvalidOperationException
 * carrying the server's reason. These action names contain no slash and are not among EdgeClient's
 * direct routes, so they resolve under its /trigger/ path.
 */
using System.Text.Json;

namespace DorvoZa.Services;

public static class LibraryIndex
{
    public static async Task<List<string>> ListProjectsAsync(string licenseCode, string fingerprint, CancellationToken cancellationToken)
    {
        var projectsPayload = await EdgeClient.PostAsync("obras-list", new Dictionary<string, object?>
        {
            ["licenseCode"] = licenseCode,
            ["fingerprint"] = fingerprint
        }, cancellationToken);

        if (!EdgeClient.IsOk(projectsPayload))
        {
            // A failed or unconfigured call cannot be told apart from having no projects.
            return [];
        }

        // Rows are read from projects, or from data when projects is missing. Rows without a
        // non-blank project_name are dropped, and Cast only retypes the values that remain.
        var rows = EdgeClient.GetMaps(projectsPayload, "projects", "data") ?? [];
        return rows
            .Select(row => EdgeClient.ValueString(row, "project_name"))
            .Where(v => !string.IsNullOrWhiteSpace(v))
            .Cast<string>()
            .ToList();
    }

    public static async Task<string?> LoadProjectAsync(string licenseCode, string fingerprint, string projectName, CancellationToken cancellationToken)
    {
        var payload = await EdgeClient.PostAsync("obras-load", new Dictionary<string, object?>
        {
            ["licenseCode"] = licenseCode,
            ["fingerprint"] = fingerprint,
            ["project_name"] = projectName
        }, cancellationToken);

        if (!EdgeClient.IsOk(payload))
        {
            return null;
        }

        var row = EdgeClient.GetMap(payload, "project");
        if (row is null)
        {
            return null;
        }

        var projectJson = EdgeClient.ValueString(row, "project_json");
        // Blank JSON is reported as null, the same as a missing project.
        return string.IsNullOrWhiteSpace(projectJson) ? null : projectJson;
    }

    public static async Task UpsertProjectAsync(string licenseCode, string fingerprint, string projectName, string projectJson, CancellationToken cancellationToken)
    {
        var payload = await EdgeClient.PostAsync("obras-upsert", new Dictionary<string, object?>
        {
            ["licenseCode"] = licenseCode,
            ["fingerprint"] = fingerprint,
            ["project_name"] = projectName,
            ["project_json"] = projectJson
        }, cancellationToken);

        if (!EdgeClient.IsOk(payload))
        {
            var reason = EdgeClient.Reason(payload);
            // Example: reason quota_exceeded gives OBRAS_UPSERT_FAILED: quota_exceeded. With no
            // reason, as when the reply was not JSON, the message is just OBRAS_UPSERT_FAILED.
            throw new InvalidOperationException(string.IsNullOrWhiteSpace(reason) ? "OBRAS_UPSERT_FAILED" : $"OBRAS_UPSERT_FAILED: {reason}");
        }
    }

    public static async Task DeleteProjectAsync(string licenseCode, string fingerprint, string projectName, CancellationToken cancellationToken)
    {
        var payload = await EdgeClient.PostAsync("obras-delete", new Dictionary<string, object?>
        {
            ["licenseCode"] = licenseCode,
            ["fingerprint"] = fingerprint,
            ["project_name"] = projectName
        }, cancellationToken);

        if (!EdgeClient.IsOk(payload))
        {
            var reason = EdgeClient.Reason(payload);
            throw new InvalidOperationException(string.IsNullOrWhiteSpace(reason) ? "OBRAS_DELETE_FAILED" : $"OBRAS_DELETE_FAILED: {reason}");
        }
    }
}
