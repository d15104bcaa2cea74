using DorvoZa.Identity;

namespace DorvoZa.Update;

internal sealed partial class ModelWorker
{
    readonly CancellationToken lifetime;

    /// <summary>
    /// The broker's form: the embedded trust, this build's version, the models shipped next to the
    /// program (models/models.json, none when absent) and the model roots under local app data.
    /// </summary>
    internal ModelWorker(CancellationToken lifetime) : this(UpdateTrust.Embedded(),
        new ReleaseIdentity(typeof(ModelWorker).Assembly.GetName().Version!, "stable"), InstalledSeed(),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "Models", "prepared"),
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "Models", "installed"),
        typeof(ModelWorker).Assembly.GetName().Version!.ToString(), UpdateTrust.Embedded().GitHubReleases)
    {
        this.lifetime = lifetime;
    }

    static ModelSet? InstalledSeed()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "models", "models.json");
        if (!File.Exists(path)) return null;
        using FileStream input = File.OpenRead(path);
        return ModelSet.Load(input);
    }

    public void Dispose() => delivery?.Dispose();
}

/// <summary>
/// The client release a model set is delivered for.
/// </summary>
internal sealed record ReleaseIdentity(System.Version ClientVersion, string Channel);

/// <summary>
/// Where the archives of one kind of release are published, one folder per version.
/// </summary>
internal sealed record ReleaseOrigin(Uri Base)
{
    internal static readonly ReleaseOrigin Models = new(new Uri("https://update.dorvoza.example/models/"));

    internal Uri Archive(System.Version version) => new(Base, $"v{UpdateVersion.Normalize(version)}/models.zip");
}
