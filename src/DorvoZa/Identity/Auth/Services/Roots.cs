namespace DorvoZa.Identity.Auth.Services;

/// <summary>
/// The folder trees a JWT signing key may be kept in: BBSaver* folders under the user's roaming and
/// local application data, and (off Windows) under the user's home.
/// </summary>
public static class Roots
{
    public static readonly Root AppData = new(Folder(Environment.SpecialFolder.ApplicationData));
    public static readonly Root LocalAppData = new(Folder(Environment.SpecialFolder.LocalApplicationData));
    public static readonly Root Usr = new(Folder(Environment.SpecialFolder.UserProfile));

    /// <summary>The user's folder, whether or not it exists yet.</summary>
    private static string Folder(Environment.SpecialFolder folder) =>
        Environment.GetFolderPath(folder, Environment.SpecialFolderOption.DoNotVerify);

    /// <summary>The apps folder under the roaming BBSaver tree.</summary>
    public static readonly string appsDir = Path.Combine(AppData, "apps");

    /// <summary>A base folder whose BBSaver* sub-trees are allowed.</summary>
    public sealed class Root(string baseDir)
    {
        private readonly string _path = Path.Combine(baseDir, "BBSaver");

        /// <summary>True when <paramref name="path"/> lies inside a BBSaver* folder directly under the base folder.</summary>
        public bool IsWithin(string path)
        {
            var relative = Path.GetRelativePath(baseDir, Path.GetFullPath(path));
            var first = relative.Split(Path.DirectorySeparatorChar)[0];
            return !Path.IsPathRooted(relative) && relative != first
                && first.StartsWith("BBSaver", OperatingSystem.IsWindows() ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal);
        }

        public static implicit operator string(Root root) => root._path;

        public override string ToString() => _path;
    }
}
