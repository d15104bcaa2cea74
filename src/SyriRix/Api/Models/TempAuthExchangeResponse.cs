namespace SyriRix.Api.Models;

/// <summary>The answer to a login-ticket exchange.</summary>
public sealed class TempAuthExchangeResponse
{
    public bool Valid { get; init; }

    /// <summary>Base64 of the ticket's delegated key; set only when <see cref="Valid"/>.</summary>
    public string? DelegatedKey { get; init; }
}
