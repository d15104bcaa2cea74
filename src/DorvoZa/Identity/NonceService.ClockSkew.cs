namespace DorvoZa.Identity;

public sealed partial class NonceService
{
    /// <summary>
    /// The clock difference allowed between this machine and the provider, as for token lifetimes.
    /// </summary>
    private static TimeSpan LocalClockSkewTolerance => TimeSpan.FromMinutes(5);
}
