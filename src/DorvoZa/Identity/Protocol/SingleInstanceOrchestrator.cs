using System.Net.Http.Json;
using System.Text.Json;
using DorvoZa.Identity.Os;
using DorvoZa.Identity.Ui;

namespace DorvoZa.Identity.Protocol;

/// <summary>
/// One broker per machine: the first start holds the lock file and registers itself; a later start
/// hands its arguments to the registered primary (who_am_i on /callback) and exits.
/// </summary>
public sealed class SingleInstanceOrchestrator(IdentityInstance instance, int httpsPort)
{
    private FileStream? _lock;

    public bool HasLock => _lock is not null;

    public async Task EnsureClaimOrDelegateAsync(CancellationToken ct)
    {
        Directory.CreateDirectory(UiSettings.GetOutDir());
        try
        {
            _lock = new FileStream(LockProbe.LockPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
        }
        catch (IOException)
        {
            await DelegateAsync(ct);
            Environment.Exit(0);
            return;
        }

        var registration = IdentityRegistration.Current(instance.InstanceId);
        registration.IsPrimary = true;
        await File.WriteAllTextAsync(LockProbe.RegistrationPath, JsonSerializer.Serialize(registration), ct);
    }

    private async Task DelegateAsync(CancellationToken ct)
    {
        var primary = LockProbe.ReadRegistration()?.BaseUrl ?? $"https://localhost:{httpsPort}";
        using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        var hello = new IpcMessage { t = IpcKind.WhoAmI.ToMessageType(), id = instance.InstanceId.ToString(), p = UiSettings.GetCapturedArgs() };
        try
        {
            var reply = await http.PostAsJsonAsync($"{primary}/callback", hello, ct);
            Console.WriteLine($"Another DorvoZa.Identity instance is primary at {primary}: {await reply.Content.ReadAsStringAsync(ct)}");
        }
        catch (HttpRequestException e)
        {
            Console.Error.WriteLine($"Another DorvoZa.Identity instance holds the lock but {primary} did not answer: {e.Message}");
        }
    }
}
