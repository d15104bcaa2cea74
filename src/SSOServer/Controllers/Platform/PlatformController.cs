/*
 * Serves the OIDC endpoints by handing each request to the injected IOIDCService. Authorize and
 * Token both start by parsing the Basic Authorization header through auth.VerifyResourceAsync to
 * resolve the calling application. Authorize then checks the redirect URI, grants a code bound to
 * the PKCE challenge and redirects back with it. Token hands the code, verifier and refresh token
 * to VerifyOIDCAsync and returns its result. Register always answers 400 and UserInfo answers 501.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;
using Microsoft.Extensions.Primitives;
using Serilog.Context;
using SSOServer.Data;
using SSOServer.Models;
using SSOServer.Services;
using SSOServer.Services.Exceptions;
using SSOServer.Services.Internal;
using System.Net;
using System.Net.Http.Headers;
using System.Web;
using AuthenticationOptions = SSOServer.Data.Options.AuthenticationOptions;

namespace SSOServer.Controllers.Platform;

[ApiController, Route(IPlatformController.Endpoints.Base)]
public partial class PlatformController(
    IOIDCService auth,
    ISessionService token,
    IOptionsSnapshot<AuthenticationOptions> authenticationOptions)
    : ControllerBase, IPlatformController
{
    #region OIDC Protocol
    [EndpointOrder(10), HttpGet(IPlatformController.Endpoints.Authorize)]
    public async Task<IActionResult> AuthorizeAsync()
    {
        // The pushed "Module" property tags every log event written during this request and is
        // removed when the method returns.
        using var logContext = LogContext.PushProperty("Module", $"{nameof(PlatformController)}");

        var application = await HttpContext.Request.AuthorizationHeaderBasicParseAsync(auth.VerifyResourceAsync);

        var codeChallenge = Request.CodeChallenge();
        var redirectUri = Request.RedirectUri();

        // The check runs before Grant, so a rejected redirect URI ends with 400 and no code is
        // issued.
        if (!auth.ValidateRedirectUri(application, redirectUri))
        {
            return BadRequest();
        }

        var authCode = auth.Grant(application, codeChallenge);
        // FormUrlEncodedContent needs string pairs, so the StringValues entries are flattened with
        // ToString first.
        var queryParams = new Dictionary<string, StringValues>
        {
            { "code", authCode },
            { "redirect_uri", redirectUri! }
        }.ToDictionary(x => x.Key, x => x.Value.ToString());

        var uriBuilder = new UriBuilder(redirectUri!) { Query = new FormUrlEncodedContent(queryParams).ReadAsStringAsync().Result };
        return Redirect(uriBuilder.ToString());
    }

    [EndpointOrder(20), HttpGet(IPlatformController.Endpoints.JWKS)]
    public async Task<IActionResult> GetJWKSConfigurationAsync()
    {
        using var logContext = LogContext.PushProperty("Module", $"{nameof(PlatformController)}");

        return Ok(auth.GetJWKSConfiguration());
    }

    [EndpointOrder(20), HttpGet(IPlatformController.Endpoints.OIDCConfiguration)]
    public async Task<IActionResult> GetOIDCConfigurationAsync()
    {
        using var logContext = LogContext.PushProperty("Module", $"{nameof(PlatformController)}");

        return Ok(auth.GetOIDCConfiguration());
    }

    [EndpointOrder(20), HttpGet(IPlatformController.Endpoints.Register), HttpPost(IPlatformController.Endpoints.Register)]
    public async Task<IActionResult> RegisterAsync()
    {
        using var logContext = LogContext.PushProperty("Module", $"{nameof(PlatformController)}");
        // Both GET and POST map here, and every request gets 400 whatever its content.
        return BadRequest();
    }

    [EndpointOrder(30), HttpPost(IPlatformController.Endpoints.Token)]
    public async Task<IActionResult> TokenAsync()
    {
        using var logContext = LogContext.PushProperty("Module", $"{nameof(PlatformController)}");

        var application = await HttpContext.Request.AuthorizationHeaderBasicParseAsync(auth.VerifyResourceAsync);

        var code = Request.AuthorizationCode();
        var codeVerifier = Request.CodeVerifier();
        var refreshToken = Request.RefreshToken();

        // All three values are passed on, possibly null, and VerifyOIDCAsync decides from them
        // which grant is being redeemed.
        var tokenDetails = await auth.VerifyOIDCAsync(application, code, codeVerifier, refreshToken);

        return Ok(tokenDetails);
    }

    /// <summary>
    /// Answers 501 directly and pushes no logging context.
    /// </summary>
    [EndpointOrder(40), HttpGet(IPlatformController.Endpoints.UserInfo)]
    public Task<IActionResult> UserInfoAsync() =>
        Task.FromResult<IActionResult>(StatusCode((int)HttpStatusCode.NotImplemented));
    #endregion OIDC Protocol
}
