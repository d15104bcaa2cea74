using DorvoZa.Identity.Configuration;
using DorvoZa.Identity.Saml;
using Microsoft.Extensions.Options;

namespace DorvoZa.Identity.Stores;

/// <summary>A registered SAML service provider.</summary>
public class SamlServiceProvider
{
    public string? EntityId { get; set; }
    public string? AssertionConsumerServiceUrl { get; set; }
}

public interface ISamlServiceProviderStore
{
    Task<bool> ExistsAsync(string entityId);
    Task<SamlServiceProvider?> GetAsync(string entityId);
}

/// <summary>
/// The service providers registered in the tenant settings (Tenant:Saml:ServiceProviders), looked up by entity ID.
/// </summary>
public class SamlServiceProviderStore : ISamlServiceProviderStore, IServiceProviderMetadataResolver
{
    private readonly IOptions<TenantSettings> _settings;

    public SamlServiceProviderStore(IOptions<TenantSettings> settings) => _settings = settings;

    public async Task<bool> ExistsAsync(string entityId) => await GetAsync(entityId) != null;

    public Task<SamlServiceProvider?> GetAsync(string entityId) =>
        Task.FromResult(_settings.Value.Saml.ServiceProviders.Where(s => s.EntityId == entityId)
            .Select(s => new SamlServiceProvider { EntityId = s.EntityId, AssertionConsumerServiceUrl = s.AssertionConsumerServiceUrl })
            .FirstOrDefault());

    public Task<SamlServiceProvider?> ResolveAsync(string entityId) => GetAsync(entityId);
}
