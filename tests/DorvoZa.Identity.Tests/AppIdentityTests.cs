using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Tests;

/// <summary>App paths, the bundled-tool import and the per-app-user install/uninstall, in temporary folders.</summary>
public class AppIdentityTests
{
    sealed class Initialiser(string? dataPath, string? name) : DorvoZa.IUCFGInitialiser
    {
        public string? AppDataPath => dataPath;
        public string? AppName => name;
    }

    [Fact]
    public void Paths_name_the_app_folders_and_create_the_data_and_temp_ones()
    {
        var root = Directory.CreateTempSubdirectory("dorvoza-paths-").FullName;
        var name = "app-" + Guid.NewGuid().ToString("N");
        var paths = new DorvoZa.Paths(new Initialiser(root, name));

        paths.EnsureDirectoriesExist();

        Assert.True(Directory.Exists(Path.Combine(root, name)));
        Assert.True(Directory.Exists(Path.Combine(Path.GetTempPath(), name)));
        Assert.Equal(Path.Combine(root, name, "Secrets.xml"), paths.SecretsPath);
        Assert.False(Directory.Exists(paths.ToolsPath));
        Directory.Delete(paths.TempPath);

        var fallback = new DorvoZa.Paths(new Initialiser(null, null));
        Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "yourapp"), fallback.AppDataPath);
    }

    [Fact]
    public async Task Firefly_import_does_nothing_while_the_installer_is_not_bundled()
    {
        var root = Directory.CreateTempSubdirectory("dorvoza-firefly-").FullName;
        var paths = new DorvoZa.Paths(new Initialiser(root, "app"));

        await new FireflyService(NullLogger<FireflyService>.Instance, paths).ImportAsync();

        Assert.False(Directory.Exists(paths.ToolsPath));
    }

    // ---- PerAppUserLifecycleService ----

    /// <summary>Emitters that write their scripts into the app's folder; a test can make one fail.</summary>
    sealed class FolderEmitters(string root) : IPerAppUserPathLocator, IWebView2PasswordCacheEmitter, IWebHelperEmitter
    {
        public bool SkipHelpers { get; set; }
        public Exception? Failure { get; set; }
        public int Emits { get; private set; }
        public string GetRootFor(string slug) => Path.Combine(root, slug);
        string Cache(string slug) => Path.Combine(GetRootFor(slug), "password-cache.js");
        string Helper(string slug) => Path.Combine(GetRootFor(slug), "WH_env.js");

        public void EmitCacheJs(string slug)
        {
            Emits++;
            if (Failure is not null) throw Failure;
            Directory.CreateDirectory(GetRootFor(slug));
            File.WriteAllText(Cache(slug), "cache");
        }
        public bool Exists(string slug) => File.Exists(Cache(slug));
        public void Delete(string slug) => File.Delete(Cache(slug));
        public void EmitAllForApp(string slug) { if (!SkipHelpers) File.WriteAllText(Helper(slug), "env"); }
        public IReadOnlyList<string> FindMissing(string slug) => File.Exists(Helper(slug)) ? [] : ["WH_env.js"];
        public void DeleteAllForApp(string slug) => File.Delete(Helper(slug));
    }

    static PerAppUserLifecycleService Service(FolderEmitters e) =>
        new(e, new PerUserAppRegistry(), e, e, new DirectBrokerRegistrationService(), NullLogger<PerAppUserLifecycleService>.Instance);

    [Fact]
    public void Per_app_user_install_commits_once_and_uninstall_removes_the_folder()
    {
        var emitters = new FolderEmitters(Directory.CreateTempSubdirectory("dorvoza-apps-").FullName);
        var service = Service(emitters);

        Assert.Equal(new InstallResult(true, false, null), service.CreatePerAppUserInstall("notes"));
        Assert.True(File.Exists(Path.Combine(emitters.GetRootFor("notes"), ".installed")));
        Assert.Equal(new InstallResult(true, true, null), service.CreatePerAppUserInstall("notes"));
        Assert.Equal(1, emitters.Emits);

        Assert.Equal(new UninstallResult(true, false, null), service.CreatePerAppUserUninstall("notes"));
        Assert.False(Directory.Exists(emitters.GetRootFor("notes")));
        Assert.Equal(new UninstallResult(true, true, null), service.CreatePerAppUserUninstall("notes"));
    }

    [Fact]
    public void Per_app_user_install_leaves_no_sentinel_when_a_step_fails_and_rejects_bad_slugs()
    {
        var emitters = new FolderEmitters(Directory.CreateTempSubdirectory("dorvoza-apps-").FullName) { SkipHelpers = true };
        var service = Service(emitters);

        var missing = service.CreatePerAppUserInstall("mail");
        Assert.False(missing.Succeeded);
        Assert.Equal("WH_*.js missing after emit for 'mail': WH_env.js", missing.FailureReason);
        Assert.False(File.Exists(Path.Combine(emitters.GetRootFor("mail"), ".installed")));

        emitters.Failure = new IOException("disk full");
        Assert.Equal(new InstallResult(false, false, "disk full"), service.CreatePerAppUserInstall("mail"));

        Assert.Throws<ArgumentException>(() => service.CreatePerAppUserInstall(" "));
        Assert.Throws<ArgumentOutOfRangeException>(() => service.CreatePerAppUserInstall("9lives"));
        Assert.Throws<ArgumentOutOfRangeException>(() => service.CreatePerAppUserUninstall(new string('a', 17)));
    }
}
