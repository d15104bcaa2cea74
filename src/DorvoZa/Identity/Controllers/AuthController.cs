using System.Net;
using DorvoZa.Api.Auth;
using DorvoZa.Contracts.Auth;
using DorvoZa.Contracts.Auth.Update;
using DorvoZa.Identity.Authorization;
using DorvoZa.Identity.Authorization.Validator;
using DorvoZa.Identity.Database.Entities;
using DorvoZa.Identity.Database.Interfaces;
using DorvoZa.Identity.Services.Interfaces;
using DorvoZa.Identity.Settings;
using DorvoZa.Identity.Utility;
using DorvoZa.Server.Implementations.Services;
using DorvoZa.Server.Interfaces.Services;
using DorvoZa.Shared.Constants;
using DorvoZa.Utility;
using DorvoZa.Utility.Constants;
using DorvoZa.Utility.Interfaces;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;
using Operations;

namespace DorvoZa.Identity.Controllers;

[Route("Server/[controller]/[action]")]
[ApiController]
public class AuthController : Controller
{
    private readonly IAuthService _authService;
    private readonly IStackService _stackService;
    private readonly FrontendUrls _frontendUrls;
    private readonly IUserRepository _userRepository;
    private readonly IUpdateService _updateService;
    private readonly IUserService _userService;
    private readonly ILogger<AuthController> _logger;
    private readonly IJwtValidator _jwtValidator;

    public AuthController(
        IAuthService authService, 
        IStackService stackService, 
        FrontendUrls frontendUrls, 
        IUserRepository userRepository, 
        IUpdateService updateService,
        IUserService userService,
        ILogger<AuthController> logger,
        IJwtValidator jwtValidator)
    {
        _authService = authService;
        _stackService = stackService;
        _frontendUrls = frontendUrls;
        _userRepository = userRepository;
        _updateService = updateService;
        _userService = userService;
        _logger = logger;
        _jwtValidator = jwtValidator;
    }
    
    /// <summary>
    /// Endpoint used by the browser to start the login process with Battle.net
    /// 
    /// It will redirect the user to Battle.net login page and then back to the callback endpoint.
    /// </summary>
    /// <param name="queryParameters">
    /// A list of query parameters that will be passed to the Battle.net login page.
    /// This is used to redirect the user back to the client after login is complete.
    /// </param>
    /// <returns>
    /// A redirect response to the authorization url.
    /// </returns>
    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> Login([FromQuery] Dictionary<string, string>? queryParameters = null)
    {
        var url = await _authService.Login(queryParameters);
        return new RedirectResult(url);
    }

    /// <summary>
    /// Endpoint used internally by Battle.Net to redirect the user back to the server after login was completed
    /// in their login page. Will exchange the code and state for tokens and redirect the
    /// the user to the Client.
    ///
    /// Does not process the login by itself, but relies on the StateStore. The StateStore has to contain valid
    /// values. If not, this throws an ArgumentException and will return http 400.
    /// </summary>
    /// <returns>
    /// Redirect response to the Client
    /// </returns>
    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> Callback()
    {
        var (url, state) = await _authService.Callback(Request.QueryString.ToString());

        var stackResult = await _stackService.ProcessLogin(state);

        var frontendUrl = _frontendUrls.GetFrontendUrlForUri(url);
        return Redirect(frontendUrl + "/loginsuccess?identifierKey=" + stackResult.StateKey);
    }

    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> GoogleLogin()
    {
        var url = await _authService.GoogleLogin();
        return Redirect(url);
    }
    
    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> GoogleCallback()
    {
        var (url, code, state) = await _authService.GoogleCallback(Request.QueryString.ToString());

        var stackResult = await _stackService.ProcessGoogleLogin(state, code);

        return Redirect(url + "/loginsuccess?identifierKey=" + stackResult.StateKey);
    }

    /// <summary>
    /// Call this to start the login process with Discord. It will redirect the user to the
    /// Discord login page.
    /// </summary>
    /// <returns>
    /// A RedirectResult to the Discord login page
    /// </returns>
    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> DiscordLogin()
    {
        var url = await _authService.DiscordLogin();

        return Redirect(url);
    }

    /// <summary>
    /// This endpoint is called by authentication provider after the user has logged
    /// in, and passes along the collected information with a redirect. This then handles
    /// redirecting back to client application with the collected information
    /// </summary>
    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> DiscordCallback()
    {
        var (uri, token) = await _authService.DiscordCallback(Request.QueryString.ToString());

        var (stackData, user) = await _stackService.ProcessDiscordLogin(token);

        var url = $"{_frontendUrls.GetFrontendUrlForUri(uri)}/loginsuccess?identifierKey={stackData.StateKey}";
        return Redirect(url);
    }
    
    /// <summary>
    /// This endpoint exchanges the given identifierKey/state for a DorvoZa session, which contains a set of
    /// access and refresh tokens. After calling this, the login process is complete and the client can
    /// start making API calls using the access tokens.
    /// 
    /// The tokens can be inspected for roles/rights/claims/username etc, and can be used
    /// in DotNetStart to make authenticated calls as well.
    /// </summary>
    /// <param name="identifierKey">
    /// The identifierKey that was returned in the redirect. This is used to
    /// retrieve the successful login session from the server.
    /// </param>
    /// <returns>
    /// A 200 response containing either a DorvoZaSession or null if the login was not successful.
    /// </returns>
    [AllowAnonymous]
    [HttpPost]
    public async Task<ActionResult<DorvoZaSession?>> CompleteLogin([FromBody] string identifierKey)
    {
        _logger.LogDebug("Completing login for identifierKey {IdentifierKey}", identifierKey);
        var session = await _stackService.CompleteLogin(identifierKey);

        if (session is null)
        {
            _logger.LogWarning("CompleteLogin returned null for {IdentifierKey}", identifierKey);
            return Unauthorized();
        }

        _logger.LogDebug("CompleteLogin succeeded for {IdentifierKey}, returning session", identifierKey);
        return Ok(session);
    }

    [AllowAnonymous]
    [HttpGet]
    public async Task<ActionResult<string?>> SteamLogin()
    {
        var result = await _authService.SteamLogin();
        return Redirect(result);
    }

    /// <summary>
    /// This endpoint is called by authentication provider after the user has logged
    /// in, and passes along the collected information with a redirect. This then handles
    /// redirecting back to client application with the collected information
    /// </summary>
    [AllowAnonymous]
    [HttpGet]
    public async Task<RedirectResult> SteamCallback()
    {
        var result = await _authService.SteamLoginCallback(Request.QueryString.ToString());

        var (stackData, user) = await _stackService.ProcessSteamLogin(result.Token);
        
        var url = $"{_frontendUrls.GetFrontendUrlForUri(result.Uri)}/loginsuccess?identifierKey={stackData.StateKey}";
        return Redirect(url);
    }

    [Authorize(Roles = Roles.User)]
    [HttpGet]
    public async Task<ActionResult<MessageModel>> CheckUsername(string username)
    {
        var validation = await _authService.CheckUsername(username);
        if (validation != null)
        {
            return StatusCode((int)HttpStatusCode.Conflict, new MessageModel(validation));
        }
        
        return Ok(new MessageModel("Successfully checked username"));
    }

    [HttpPost]
    public async Task<ActionResult> UpdateUsername(UpdateRequest request)
    {
        var validation = await _authService.UpdateUsername(request.Username);
        if (validation != null)
        {
            return StatusCode((int)HttpStatusCode.Conflict, new ErrorModel(400, validation));
        }

        var uid = HttpContext.GetUid();
        var payload = AuthPayload.Create(request.UserId);

        if (request.ActiveLicenses.Count > 0)
        {
            await _updateService.UpdateUser(uid, request.Username, request.ActiveLicenses, request.UserId);
        }
        else
        {
            payload.Username = request.Username;
        }
        
        await _authService.UpdateSessionPayload(payload);

        return Ok(new MessageModel("Successfully updated username"));
    }

    [Authorize(Roles = Roles.User)]
    [HttpPost]
    public async Task<ActionResult> Logout([FromBody] string refreshToken)
    {
        var uid = HttpContext.GetUid();
        await _authService.Logout(uid, refreshToken);

        return Ok(new MessageModel("Successfully logged out"));
    }

    [AllowAnonymous]
    [HttpGet]
    public async Task<ActionResult<string?>> BlizzardLogin()
    {
        var result = await _authService.BlizzardLogin();
        if (result is null)
        {
            return StatusCode((int)HttpStatusCode.InternalServerError);
        }

        return Redirect(result);
    }

    /// <summary>
    /// This endpoint is called by authentication provider after the user has logged
    /// in, and passes along the collected information with a redirect. This then handles
    /// redirecting back to client application with the collected information
    /// </summary>
    [AllowAnonymous]
    [HttpGet]
    public async Task<ActionResult> BlizzardCallback()
    {
        var token = await _authService.BlizzardLoginCallback(Request.GetBaseUrl());

        var battleTagIdentifier = token.Claims.First(x => x.Type == Claims.BattleTagIdentifier).Value;
        var response = await _userService.FindUserByBattleTag(battleTagIdentifier);
        if (response is null)
        {
            _logger.LogWarning("No user found with battle tag {BattleTag}", battleTagIdentifier);
            return Redirect(token.DestinationUri + "/loginsuccess?error=User not found");
        }
        
        var session = await CreateSession(token, response);

        if (session is null)
        {
            _logger.LogWarning("Failed to create a session for BattleTag '{BattleTag}'", battleTagIdentifier);
            return Redirect(token.DestinationUri + "/loginsuccess?error=Session creation failed");
        }

        _logger.LogInformation("Login succeeded for BattleTag '{BattleTag}'", battleTagIdentifier);
        var (stackData, _) = await _stackService.ProcessBlizzardLogin(session);
        var url = $"{_frontendUrls.GetFrontendUrlForUri(token.DestinationUri)}/loginsuccess?identifierKey={stackData.StateKey}";
        return Redirect(url);
    }
    
    private async Task<DorvoZaSession?> CreateSession(DorvoZaToken token, DataUser user)
    {
        var username = await _userService.GetUsername(user.Id, [LicenseType.TUNER]);
        var payload = AuthPayload.Create(user.Id, username);

        return await _authService.CreateSession(payload);
    }

    [AllowAnonymous]
    [HttpGet]
    public async Task<ActionResult<DorvoZaWowSession>> WowSessions()
    {
        var logins = await _authService.GetBlizzardLogins();
        return Ok(new DorvoZaWowSession
        {
            WowSessions = logins.Select(x => new WowLogin
            {
                ClientToken = x.ClientToken,
                ServerToken = x.ServerToken
            }).ToList()
        });
    }

    [AllowAnonymous]
    [HttpPost]
    public async Task<ActionResult<DorvoZaSession?>> CompleteWoWLogin(string token)
    {
        _logger.LogDebug("Completing WoW login");
        var session = await _stackService.CompleteWoWLogin(token);

        if (session is null)
        {
            _logger.LogWarning("CompleteWoWLogin returned null");
            return Unauthorized();
        }

        _logger.LogDebug("CompleteWoWLogin succeeded, returning session");
        return Ok(session);
    }

    [AllowAnonymous]
    [HttpPost]
    public async Task<ActionResult<DorvoZaSession?>> CompleteAddonLogin()
    {
        _logger.LogDebug("Completing WoW login");
        var session = await _stackService.CompleteAddonLogin();

        if (session is null)
        {
            _logger.LogWarning("CompleteAddonLogin returned null");
            return Unauthorized();
        }

        _logger.LogDebug("CompleteAddonLogin succeeded, returning session");
        return Ok(session);
    }
    

    /// <summary>
    /// Used by authentication provider to collect information about the successfull login
    /// </summary>
    /// <param name="jwt">
    /// The token to validate
    /// </param>
    /// <returns>
    /// DorvoZaToken containing the claims, the destination, the refresh token and the source of the login
    /// </returns>
    [AllowAnonymous]
    [HttpPost]
    public async Task<ActionResult<DorvoZaToken>> ValidateJwt([FromBody] string jwt)
    {
        var result = await _jwtValidator.ValidateToken(jwt);
        
        if (result.Identity is null)
        {
            return Unauthorized(); 
        }

        var hostInput = result.Identity.FindFirst(Claims.Host)!.Value;
        await _userRepository.UpdateLastLogin(result.Identity.GetUid());
        
        var destinationUri = GetDecryptedHostUrl(hostInput);
        var refreshToken = HttpContext.Request.Headers["x-refresh-token"].ToString() ?? null;
        
        var source = result.Source!.Value;
        
        return new DorvoZaToken
        {
            Claims = result.Identity.Claims.ToList(),
            DestinationUri = destinationUri,
            RefreshToken = refreshToken,
            Source = source
        };
    }

    private string GetDecryptedHostUrl(string hostInput)
    {
        try
        {
            var uri = HashUtility.DecryptStringAES(hostInput);
            
            _logger.LogDebug("Decrypted host-URL to '{DecodedUri}'", uri);
            return uri;
        }
        catch (Exception e)
        {
            _logger.LogError(e, "Could not validaten given uri '{HostInput}'", hostInput);
            throw new ArgumentException("No valid uri was in the host", nameof(hostInput));
        }
    }

    [AllowAnonymous]
    [HttpPost]
    public async Task<ActionResult<DorvoZaSession>> RefreshSession([FromBody] TokenRequest request)
    {
        try
        {
            _logger.LogDebug("Starting session refresh");
            var session = await _stackService.RefreshSession(request.AccessToken, request.RefreshToken);
            _logger.LogDebug("Session refreshed");
            return Ok(session);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex,"Internal server error occured when refreshing session");
            return StatusCode((int)HttpStatusCode.InternalServerError, "Internal server error occured when refreshing session");
        }
    }
}
