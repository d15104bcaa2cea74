// Stands in for Duende.IdentityServer (paid licence, not used): the profile service contract.
using Duende.IdentityServer.Models;

namespace Duende.IdentityServer.Services;

public interface IProfileService
{
    Task GetProfileDataAsync(ProfileDataRequestContext context);
    Task IsActiveAsync(IsActiveContext context);
}
