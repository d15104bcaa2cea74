/*
 * Validates a resource-owner password grant: it finds the user by exact username, hashes the
 * submitted password and compares the result in fixed time to the stored value, reporting the
 * outcome through context.Result.
 */
using System.Security.Cryptography;
using System.Text;
using DorvoZa.Identity.Context;
using Duende.IdentityModel;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Validation;

namespace DorvoZa.Identity.Implementation;

public class ResourceOwnerPasswordValidator : IResourceOwnerPasswordValidator
{
    private readonly AppDbContext _dbContext;

    public ResourceOwnerPasswordValidator(AppDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public async Task ValidateAsync(ResourceOwnerPasswordValidationContext context)
    {
        try
        {
            // This is a synchronous query, and if several users share a username the first match
            // is used.
            var user = _dbContext.Users.FirstOrDefault(u => u.Username == context.UserName);

            if (user == null)
            {
                context.Result =
                    new GrantValidationResult(TokenRequestErrors.InvalidGrant, "invalid username or password");
                return;
            }

            // The stored password must hold the same hash text that Sha512 produces, because both
            // strings are compared as UTF-8 bytes.
            if (!CryptographicOperations.FixedTimeEquals(Encoding.UTF8.GetBytes(user.Password),
                    Encoding.UTF8.GetBytes(context.Password.Sha512())))
            {
                context.Result =
                    new GrantValidationResult(TokenRequestErrors.InvalidGrant, "invalid username or password");
                return;
            }

            // The user id becomes the subject, with "password" as the authentication method and
            // "local" as the identity provider.
            context.Result =
                new GrantValidationResult(user.Id.ToString(), "password", null, "local", null);
        }
        catch (Exception ex)
        {
            // Any exception is reported as invalid_grant carrying the exception's message.
            context.Result =
                new GrantValidationResult(TokenRequestErrors.InvalidGrant, ex.Message);
        }
    }
}
