using Identity.Extensions;
using Identity.Interfaces;
using IdentityModel;
using Microsoft.AspNetCore.Http.Extensions;
using Microsoft.AspNetCore.Mvc;

namespace Identity.Identity;

#pragma warning disable CS1591
/// <summary>
///     Controller endpoint zur Erzeuging von Access und ID Tokens.
/// </summary>
public partial class QuickAuthController
{
    private readonly IAccountStore _appUserStore;
    private readonly IClientStore _client;
    private readonly ITokenService _tokenService;
    private readonly ITokenClaimsService _tokenClaimsService;

    private readonly HttpRequest _request;

    public QuickAuthController(IAccountStore appUserStore, IClientStore client,
        ITokenService tokenService,
        ITokenClaimsService tokenClaimsService, IHttpContextAccessor httpContextAccessor)
    {
        // The request is captured at construction. Outside an HTTP request this throws, and every
        // action reads the form through the captured request.
        if (httpContextAccessor.HttpContext is null)
        {
            throw new ArgumentException("No HTTP Context available", nameof(httpContextAccessor));
        }

        _request = httpContextAccessor.HttpContext.Request;
        _appUserStore = appUserStore;
        _client = client;
        _tokenService = tokenService;
        _tokenClaimsService = tokenClaimsService;
    }

    /// <summary>
    ///     Token endpoint method for client
    /// </summary>
    /// <remarks>
    /// On the Client details admin page, you can generate a client secret. Example url:
    /// http://localhost:5000/quickauth/client
    /// 
    /// The query should be POST and Body should be url-encoded like this: 
    ///    client_id=mymvcclient&amp;client_secret=quicksecret
    /// 
    /// Example response:
    /// 
    /// {
    ///   "access_token":"eyJhbGciOiJSU...8QQs25bnMl221asIVw",
    ///   "expires_in":3600,
    ///   "token_type":"Bearer"
    /// }
    /// </remarks>
    /// <response code="200">Success. Token returned.</response>
    /// <response code="400">Bad request. For instance, 'invalid_client' or 'unauthorized_client'</response>
    /// <response code="401">Unauthorized. Login or password is incorrect</response>
    [HttpPost]
    public async Task<IActionResult> Client([FromServices] MwlDBContext db)
    {
        // FirstOrDefault takes only the first value of a repeated field and yields null when the
        // field is absent.
        var clientId = _request.Form["client_id"].FirstOrDefault();
        var clientSecret = _request.Form["client_secret"].FirstOrDefault();

        // A missing or blank id or secret returns 400 before any store or database lookup.
        if (string.IsNullOrWhiteSpace(clientSecret) || string.IsNullOrWhiteSpace(clientId))
        {
            return new BadRequestResult();
        }

        // The credentials are validated before the client's scopes are inspected.
        await CheckValidation();

        // The lookup is by key. The != true comparison treats an unknown client (null) the same as
        // a client without the openid scope, and both return 403.
        if (db.Clients.Find(clientId)?.Scopes.Exists(_ => _.Name == "openid") != true)
        {
            return new StatusCodeResult(403);
        }

        // The call is logged only after the credential and scope checks have passed.
        Logger.MethodCall(clientId, _request.GetDisplayUrl());

        var dbPermissions = await _client.GetClientAsync(clientId);

        // The claims come from the client's stored permissions, not from the request.
        var claims = GetClaimsByClient(dbPermissions);
        var accessToken = await _tokenService.CreateAccessTokenAsync(claims, true);

        // The response carries access_token, token_type "Bearer" and expires_in taken from the
        // store, matching the documented example.
        var result = new
        {
            access_token = accessToken,
            token_type = "Bearer",
            expires_in = _appUserStore.ExpiresIn,
        };

        return new JsonResult(result);
    }

    /// <summary>
    /// Generiert ein neuen Sicherheitstoken.
    /// </summary>
    /// <remarks>
    /// Erzeugt einen n&euml;eun Token und gibt diesen zur&uuml;ck.
    /// </remarks>
    /// <response code="200">Neuer Token generiert.</response>
    /// <response code="401">Ung&uuml;ltiger Benutzername oder Passwort</response>
    [HttpPost]
    public async Task<IActionResult> Token([FromServices] MwlDBContext db)
    {
        var user = await AuthenticateUserAsync();

        var accessToken = await _tokenService.CreateTokenAsync();

        var result = new
        {
            access_token = accessToken,
            token_type = "Bearer",
            expires_in = _appUserStore.ExpiresIn,
        };

        return new JsonResult(result);
    }

    /// <summary>
    /// Reserviert ein Token aus
    /// </summary>
    /// <remarks>
    /// Diese Request reserviert ein Tolken für einen AdapterService.
    /// </remarks>
    /// <response code="200">Neuer Token generiert.</response>
    /// <response code="401">Ung&uuml;ltiger Benutzername oder Passwort</response>
    [HttpPost]
    public async Task<IActionResult> Reserve([FromServices] MwlDBContext db)
    {
        var user = await AuthenticateUserAsync();

        // The limit uses strict greater-than: a count of 2 still issues a token, while a count of
        // 3 returns 400.
        if (await CountReservationsAsync(db, user) > 2)
        {
            return new BadRequestResult();
        }

        var accessToken = await _tokenService.CreateTokenAsync();

        var result = new
        {
            access_token = accessToken,
            token_type = "Bearer",
            expires_in = _appUserStore.ExpiresIn,
        };

        return new JsonResult(result);
    }

    /// <summary>
    /// This reads client_id and client_secret from the current request's form again, so it only
    /// works while handling a form POST.
    /// </summary>
    private async Task CheckValidation()
    {
        var dbPermissions = await _client.GetClientAsync(_request.Form["client_id"].FirstOrDefault());

        var credentialData = new
        {
            ClientId = _request.Form["client_id"].FirstOrDefault(),
            ClientSecret = _request.Form["client_secret"].FirstOrDefault()
        };

        ValidateCredentials("Credentials", credentialData);
    }
}
