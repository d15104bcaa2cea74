namespace DorvoZa.Resources;

/// <summary>
/// The bundled download-route registry, resources/download-routes.v2.json, embedded in the build.
/// </summary>
internal static class RouteRegistryV2
{
    internal static string RawJson
    {
        get
        {
            using Stream stream = typeof(RouteRegistryV2).Assembly.GetManifestResourceStream("DorvoZa.Resources.download-routes.v2.json")
                ?? throw new InvalidOperationException("Missing route registry");
            using StreamReader reader = new(stream);
            return reader.ReadToEnd();
        }
    }
}
