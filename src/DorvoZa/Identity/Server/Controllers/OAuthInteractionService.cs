/*
 * Checks a user name and password against ASP.NET Core Identity and reports the outcome as an
 * OAuthResponse instead of throwing. The name is looked up first as a user name and then as an
 * email address. An unknown user, a blank password or a wrong password each produce a response
 * with empty tokens and an expiry already in the past; success sets only Valid and Name.
 */
using DorvoZa.Identity.Server.Services;
using Microsoft.AspNetCore.Identity;
using System.Threading.Tasks;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace DorvoZa.Identity.Server.Controllers;

public class OAuthInteractionService
{
    private readonly UserManager<User> _userManager;
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ILogger<OAuthInteractionService> _logger;
    private PerformanceCacheService _cacheService;

    public OAuthInteractionService(UserManager<User> userManager, ILogger<OAuthInteractionService> logger, IServiceScopeFactory scopeFactory, PerformanceCacheService cacheService)
    {
        _userManager = userManager;
        _logger = logger;
        _scopeFactory = scopeFactory;
        _cacheService = cacheService;
    }
    public async Task<OAuthResponse> LoginOAuthInteractionRequest(string username, string password, CancellationToken ct)
    {
        var user = await _userManager.FindByNameAsync(username);
        if (user == null)
        {
            user = await _userManager.FindByEmailAsync(username);
        }
        // An unknown user and a blank password both end here with the same message; Team falls
        // back to the placeholder only when no user was found.
        if (user == null || string.IsNullOrWhiteSpace(password))
        {
            return new OAuthResponse()
            {
                Name = username,
                AccessToken = string.Empty,
                RefreshToken = string.Empty,
                Expires = DateTime.Now.AddMinutes(-30),
                Id = String.Empty,
                IdToken = String.Empty,
                Message = "Missing password",
                Team = user?.Team ?? "Unassigned Crew",
                Permissions = string.Empty
            };
        }
        // Reached only with a known user and a non-blank password.
        var valid = await _userManager.CheckPasswordAsync(user, password);
        if (!valid)
        {
            return new OAuthResponse()
            {
                Name = username,
                AccessToken = string.Empty,
                RefreshToken = string.Empty,
                Expires = DateTime.Now.AddMinutes(-30),
                Id = user?.Id ?? String.Empty,
                IdToken = String.Empty,
                Message = "Invalid password",
                Team = user?.Team ?? "Unassigned Crew",
                Permissions = string.Empty
            };
        }
        // No tokens are set here; every field other than Valid and Name keeps its default.
        return new OAuthResponse() { Valid = true, Name = username };
    }
}
