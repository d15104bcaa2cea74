// Stands in for Duende.IdentityServer (paid licence, not used): the resource-owner password validation contract
// and the grant validation result it sets.
using System.Security.Claims;

namespace Duende.IdentityServer.Validation;

public interface IResourceOwnerPasswordValidator
{
    Task ValidateAsync(ResourceOwnerPasswordValidationContext context);
}

public class ResourceOwnerPasswordValidationContext
{
    public string UserName { get; set; } = "";
    public string Password { get; set; } = "";
    public GrantValidationResult? Result { get; set; }
}

public enum TokenRequestErrors { InvalidGrant }

public class GrantValidationResult
{
    /// <summary>A refused grant.</summary>
    public GrantValidationResult(TokenRequestErrors error, string errorDescription) =>
        (IsError, Error, ErrorDescription) = (true, error, errorDescription);

    /// <summary>A granted subject, signed in by <paramref name="authenticationMethod"/> at <paramref name="identityProvider"/>.</summary>
    public GrantValidationResult(string subject, string authenticationMethod, IEnumerable<Claim>? claims, string identityProvider,
        Dictionary<string, object>? customResponse)
    {
        var identity = new ClaimsIdentity([new Claim("sub", subject), new Claim("amr", authenticationMethod), new Claim("idp", identityProvider),
            .. claims ?? []], authenticationMethod);
        Subject = new ClaimsPrincipal(identity);
    }

    public bool IsError { get; }
    public TokenRequestErrors? Error { get; }
    public string? ErrorDescription { get; }
    public ClaimsPrincipal? Subject { get; }
}
