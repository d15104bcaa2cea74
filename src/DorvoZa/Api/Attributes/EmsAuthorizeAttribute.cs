using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Authorization.Infrastructure;

namespace DorvoZa.Api.Attributes;

/// <summary>
/// The access rights an EMS endpoint can require. A caller holds a right when its access token's
/// <c>scope</c> names it.
/// </summary>
public enum AccessRights
{
    TimeClockRead,
    TimeClockWrite,
}

/// <summary>
/// Requires a signed-in caller that holds every one of the given access rights.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method, AllowMultiple = true)]
public sealed class EmsAuthorizeAttribute(params AccessRights[] requires) : AuthorizeAttribute, IAuthorizationRequirementData
{
    public IEnumerable<IAuthorizationRequirement> GetRequirements() =>
    [
        new AssertionRequirement(context =>
        {
            var scopes = context.User.FindAll("scope").SelectMany(c => c.Value.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            return requires.All(r => scopes.Contains(r.ToString()));
        }),
    ];
}
