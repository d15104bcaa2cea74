using System.Diagnostics;
using System.Text.Json;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Protocol;

/// <summary>A child process that listens for the broker's broadcasts.</summary>
public sealed record ChildEndpoint(Guid ParentInstanceId, int ProcessId, string CallbackUrl);

/// <summary>
/// Children register by writing a <see cref="ChildEndpoint"/> as JSON into the "children" folder
/// under the output folder, naming the broker instance (from who_am_i) they belong to.
/// </summary>
public static class ChildComms
{
    public static string ChildrenDir => Path.Combine(UiSettings.GetOutDir(), "children");

    public static IReadOnlyList<ChildEndpoint> DiscoverChildren(Guid instanceId)
    {
        if (!Directory.Exists(ChildrenDir)) return [];
        var children = new List<ChildEndpoint>();
        foreach (var file in Directory.EnumerateFiles(ChildrenDir, "*.json"))
        {
            ChildEndpoint? child;
            try { child = JsonSerializer.Deserialize<ChildEndpoint>(File.ReadAllText(file)); }
            catch (Exception e) when (e is IOException or JsonException) { continue; }
            if (child is not null && child.ParentInstanceId == instanceId && IsAlive(child.ProcessId))
                children.Add(child);
        }
        return children;
    }

    private static bool IsAlive(int processId)
    {
        try { using var p = Process.GetProcessById(processId); return !p.HasExited; }
        catch (ArgumentException) { return false; }
    }
}
