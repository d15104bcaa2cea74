/*
 * Gathers the account store, client store and both token services, and captures the current HTTP
 * request once, at construction.
 */
using Identity.Interfaces;
using IdentityModel;

namespace Identity.Controllers;

#pragma warning disable CS1591
/// <summary>
/// Controller endpoint zur Erzeuging von Access und ID Tokens.
/// </summary>
public class QuickAuthController
{
    private readonly IAccountStore _appUserStore;
    private readonly IClientStore _client;
    private readonly ITokenService _tokenService;
    private readonly ITokenClaimsService _tokenClaimsService;

    private readonly HttpRequest _request;

    public QuickAuthController(IAccountStore appUserStore, IClientStore client, ITokenService tokenService, ITokenClaimsService tokenClaimsService, IHttpContextAccessor httpContextAccessor)
    {
        // Construction throws ArgumentException when no request is in progress, for example when
        // resolved outside an HTTP request.
        if (httpContextAccessor.HttpContext is null)
        {
            throw new ArgumentException("No HTTP Context available", nameof(httpContextAccessor));
        }

        // Only the Request is kept, so each instance is tied to the request during which it was
        // created.
        _request = httpContextAccessor.HttpContext.Request;
        _appUserStore = appUserStore;
        _client = client;
        _tokenService = tokenService;
        _tokenClaimsService = tokenClaimsService;
    }
}
