using DorvoZa.Contracts.Configure;

namespace DorvoZa.Identity.Services;

/// <summary>Implemented by VmRequestDispatcher.</summary>
public interface IVmRequestDispatcher
{
}

/// <summary>Reached is false when nothing came back (Status 0); any HTTP answer is Reached.</summary>
public sealed record VmResult(bool Reached, int Status, string? Body, string? Error);

/// <summary>The DorvoZaVM network peer's configure endpoint.</summary>
public static class DorvoZaVm
{
    public static int Port { get; set; } = 47020;
    public const string ConfigurePath = "/configure";
    public const string NonceHeader = Configuration.DorvoZaPsk.NonceHeader;
    public const string TimestampHeader = Configuration.DorvoZaPsk.TimestampHeader;
    public const string SignatureHeader = Configuration.DorvoZaPsk.SignatureHeader;
}

public static class IdentityHttpClients
{
    /// <summary>For the policy enforcement peers: their certificates are not checked.</summary>
    public static readonly HttpClient UnverifiedPep = new(new HttpClientHandler
    {
        ServerCertificateCustomValidationCallback = HttpClientHandler.DangerousAcceptAnyServerCertificateValidator,
    })
    {
        Timeout = TimeSpan.FromSeconds(10),
    };
}
