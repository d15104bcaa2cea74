namespace DorvoZa.Identity.Settings;

/// <summary>The client front ends (GameAddon:FrontendUrls) a finished login is sent back to.</summary>
public class FrontendUrls(IEnumerable<string> urls)
{
    private readonly List<string> _urls = urls.Select(u => u.TrimEnd('/')).ToList();

    /// <summary>
    /// The configured front end with the same origin as <paramref name="uri"/>; any other uri gets the first one
    /// (no front end configured: "", a path on this server).
    /// </summary>
    public string GetFrontendUrlForUri(string? uri)
    {
        if (Uri.TryCreate(uri, UriKind.Absolute, out var wanted))
        {
            var match = _urls.FirstOrDefault(u => Uri.TryCreate(u, UriKind.Absolute, out var f)
                && Uri.Compare(f, wanted, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0);
            if (match is not null) return match;
        }
        return _urls.FirstOrDefault() ?? "";
    }
}
