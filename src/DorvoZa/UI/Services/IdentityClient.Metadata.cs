using System.Reflection;

namespace DorvoZa.UI.Services;

public partial class IdentityClient
{
    private sealed record IdentityMetadata(string? IdentityUrl, string? ProductSlug, int? ProductVersionId);

    /// <summary>
    /// Reads the identity address, product slug and product version id from the app's
    /// [AssemblyMetadata] attributes (keys IdentityUrl, ProductSlug, ProductVersionId); null when the
    /// app carries none of them.
    /// </summary>
    private static IdentityMetadata? LoadMetadata()
    {
        var values = (Assembly.GetEntryAssembly() ?? typeof(IdentityClient).Assembly)
            .GetCustomAttributes<AssemblyMetadataAttribute>()
            .GroupBy(a => a.Key, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.Last().Value, StringComparer.OrdinalIgnoreCase);
        if (!values.ContainsKey("IdentityUrl") && !values.ContainsKey("ProductSlug") && !values.ContainsKey("ProductVersionId"))
        {
            return null;
        }

        values.TryGetValue("IdentityUrl", out var url);
        values.TryGetValue("ProductSlug", out var slug);
        return new IdentityMetadata(url, slug,
            values.TryGetValue("ProductVersionId", out var id) && int.TryParse(id, out var versionId) ? versionId : null);
    }
}
