/*
 * Gives IdentityServer each user's email and name claims, looked up by the numeric subject id, and
 * reports every user as active.
 */
using System.Security.Claims;
using DorvoZa.Identity.Context;
using Duende.IdentityModel;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Services;

namespace DorvoZa.Identity.Implementation;

public class ProfileService : IProfileService
{
    private readonly AppDbContext _dbContext;

    public ProfileService(AppDbContext dbContext)
    {
        _dbContext = dbContext;
    }

    public async Task GetProfileDataAsync(ProfileDataRequestContext context)
    {
        var userId = context.Subject.FindFirst(JwtClaimTypes.Subject)?.Value;

        // Convert.ToInt32 parses the subject claim, so the subject must be the decimal text of the
        // integer user id.
        var user = _dbContext.Users.FirstOrDefault(u => u.Id == Convert.ToInt32(userId));
        var claims = new List<Claim>
        {
            new Claim("email", user.Email),
            new Claim("name", user.Name)
        };

        context.IssuedClaims = claims;
    }

    public async Task IsActiveAsync(IsActiveContext context)
    {
        context.IsActive = true;
    }
}
