#pragma warning disable CS1591

namespace Identity.Interfaces;

public interface IClientStore
{
    /// <summary>The client whose address the given URL starts with; an empty context if none does.</summary>
    Task<ClientContext> GetContextAsync(string? returnUrl);

    Task<MwlClient?> GetClientAsync(string? clientId);
}

public sealed record ClientContext(string? ClientId, string? ClientName);
