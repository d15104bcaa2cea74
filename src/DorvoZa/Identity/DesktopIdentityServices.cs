using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using Duende.IdentityModel.OidcClient.Browser;
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity;

/// <summary>The provider settings InteractiveIdentityService signs in with.</summary>
public interface IConfigurationService
{
    Task<OidcClientSettings> GetOidcSettingsAsync(CancellationToken cancellationToken = default);
}

public class OidcClientSettings
{
    public string Authority { get; set; } = "";
    public string ClientId { get; set; } = "";
    public string Scope { get; set; } = "openid profile email offline_access";
    public string UserInfoEndpoint { get; set; } = "";
    public string RevocationEndpoint { get; set; } = "";

    public bool IsValid() =>
        Uri.TryCreate(Authority, UriKind.Absolute, out _) && !string.IsNullOrWhiteSpace(ClientId) && !string.IsNullOrWhiteSpace(Scope);
}

/// <summary>
/// Named secrets kept in one JSON file (<see cref="FilePath"/>); on Windows the file is encrypted for the
/// current user with DPAPI.
/// </summary>
public class SecureStorageService
{
    private readonly SemaphoreSlim _gate = new(1, 1);

    public SecureStorageService(string? filePath = null)
    {
        FilePath = filePath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "secure-storage.json");
    }

    public string FilePath { get; }

    public async Task<string?> GetValueAsync(string key, CancellationToken cancellationToken = default)
    {
        await _gate.WaitAsync(cancellationToken);
        try
        {
            return (await LoadAsync(cancellationToken)).TryGetValue(key, out var value) ? value : null;
        }
        finally
        {
            _gate.Release();
        }
    }

    public Task SetValueAsync(string key, string value, CancellationToken cancellationToken = default) =>
        UpdateAsync(values => values[key] = value, cancellationToken);

    public Task RemoveAsync(string key, CancellationToken cancellationToken = default) =>
        UpdateAsync(values => values.Remove(key), cancellationToken);

    private async Task UpdateAsync(Action<Dictionary<string, string>> change, CancellationToken cancellationToken)
    {
        await _gate.WaitAsync(cancellationToken);
        try
        {
            var values = await LoadAsync(cancellationToken);
            change(values);
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath)!);
            await File.WriteAllBytesAsync(FilePath, SecretFile.Protect(JsonSerializer.SerializeToUtf8Bytes(values)), cancellationToken);
        }
        finally
        {
            _gate.Release();
        }
    }

    private async Task<Dictionary<string, string>> LoadAsync(CancellationToken cancellationToken) =>
        File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(SecretFile.Unprotect(await File.ReadAllBytesAsync(FilePath, cancellationToken))) ?? new()
            : new();
}

/// <summary>DPAPI (current user) on Windows; plain bytes elsewhere, where the file is made readable by its owner only.</summary>
internal static class SecretFile
{
    public static byte[] Protect(byte[] data) =>
        OperatingSystem.IsWindows() ? ProtectedData.Protect(data, null, DataProtectionScope.CurrentUser) : data;

    public static byte[] Unprotect(byte[] data) =>
        OperatingSystem.IsWindows() ? ProtectedData.Unprotect(data, null, DataProtectionScope.CurrentUser) : data;

    public static void Write(string path, byte[] data)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllBytes(path, Protect(data));
        if (!OperatingSystem.IsWindows())
        {
            File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        }
    }
}

/// <summary>OAuthManager's client id and tokens, kept in one file (<see cref="FilePath"/>).</summary>
public static class SecureStorageManager
{
    public static string FilePath { get; set; } =
        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "oauth-manager.json");

    private sealed class Stored
    {
        public string? ClientId { get; set; }
        public string? AccessToken { get; set; }
        public string? RefreshToken { get; set; }
        public string? Email { get; set; }
        public string? Name { get; set; }
    }

    /// <summary>The client id this installation registered with (env DORVOZA_OAUTH_CLIENT_ID), else a new random one kept for later runs.</summary>
    public static string GetOrCreateClientId()
    {
        var stored = Load();
        if (string.IsNullOrEmpty(stored.ClientId))
        {
            stored.ClientId = Environment.GetEnvironmentVariable("DORVOZA_OAUTH_CLIENT_ID") ?? Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
            Save(stored);
        }
        return stored.ClientId;
    }

    public static void SaveTokens(string accessToken, string refreshToken, string email, string name)
    {
        var stored = Load();
        (stored.AccessToken, stored.RefreshToken, stored.Email, stored.Name) = (accessToken, refreshToken, email, name);
        Save(stored);
    }

    /// <summary>(access, refresh, name, email); nulls when nothing is stored.</summary>
    public static (string? AccessToken, string? RefreshToken, string? Name, string? Email) LoadTokens()
    {
        var stored = Load();
        return (stored.AccessToken, stored.RefreshToken, stored.Name, stored.Email);
    }

    public static void ClearTokens()
    {
        var stored = Load();
        (stored.AccessToken, stored.RefreshToken, stored.Email, stored.Name) = (null, null, null, null);
        Save(stored);
    }

    private static Stored Load() =>
        File.Exists(FilePath) ? JsonSerializer.Deserialize<Stored>(SecretFile.Unprotect(File.ReadAllBytes(FilePath))) ?? new() : new();

    private static void Save(Stored stored) => SecretFile.Write(FilePath, JsonSerializer.SerializeToUtf8Bytes(stored));
}

public static class IpcHelper
{
    /// <summary>A TCP port on 127.0.0.1 that is free right now.</summary>
    public static int GetAvailablePort()
    {
        using var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        return ((IPEndPoint)listener.LocalEndpoint).Port;
    }
}

/// <summary>A message for the user; this library has no window, so it goes to standard error.</summary>
public static class PopupMessage
{
    public static Task CreateDialog(string? message) => Console.Error.WriteLineAsync($"[DorvoZa] {message}");
}

/// <summary>The app's shared services.</summary>
public static class FacadeIOC
{
    public static BrowserAuthenticationService AuthenticationService { get; set; } = new();
}

/// <summary>
/// Ties the sign-in and sign-out browsers to the app: it is told about a flow before the browser opens,
/// and the app signals the wait handles when the user has signed in (setting <see cref="SigninResponse"/>)
/// or out.
/// </summary>
public class BrowserAuthenticationService
{
    public ManualResetEvent SigninWaitHandle { get; } = new(false);
    public ManualResetEvent LogoutWaitHandle { get; } = new(false);
    public SignInResponse? SigninResponse { get; set; }
    /// <summary>Why the browser windows are closed ("signout" on sign-out).</summary>
    public string? ProcessCloseType { get; set; }
    /// <summary>Process names of the browser windows <see cref="ProcessCloseAll"/> closes.</summary>
    public List<string> BrowserProcessNames { get; } = ["msedge", "chrome", "firefox"];

    public Task OpenBrowserAsync(BrowserOptions options)
    {
        SigninWaitHandle.Reset();
        return Task.CompletedTask;
    }

    /// <summary>Asks the browser windows to close (Windows only) and clears <see cref="ProcessCloseType"/>.</summary>
    public void ProcessCloseAll()
    {
        if (OperatingSystem.IsWindows())
        {
            foreach (var process in BrowserProcessNames.SelectMany(System.Diagnostics.Process.GetProcessesByName))
            {
                using (process)
                {
                    process.CloseMainWindow();
                }
            }
        }
        ProcessCloseType = null;
    }
}
