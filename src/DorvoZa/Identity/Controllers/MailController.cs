using System.Net;
using DorvoZa.Contracts.Email;
using DorvoZa.Endpoints.Services.Exceptions;
using DorvoZa.Identity.Database.Interfaces;
using DorvoZa.Identity.Messages;
using DorvoZa.Identity.Services.Implementations.Providers.Exceptions;
using DorvoZa.Identity.Services.Interfaces;
using DorvoZa.Shared.Constants;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Controllers;

[ApiController]
[Route("Server/[controller]/[action]")]
public class MailController : Controller
{
    private readonly ILogger<MailController> _logger;
    private readonly IUserService _userService;
    private readonly IMailService _mailService;
    private readonly ILicenseService _licenseService;


    public MailController(ILogger<MailController> logger, IUserService userService, IMailService mailService, ILicenseService licenseService)
    {
        _logger = logger;
        _userService = userService;
        _mailService = mailService;
        _licenseService = licenseService;
    }
    
    /// <summary>
    /// Endpoint used by DorvoZa Addon
    /// Will send a new authorization request email to an admin to approve the email
    /// used to gain their uploader commands
    /// </summary>
    /// <param name="email"></param>
    /// <returns></returns>
    [AllowAnonymous]
    [HttpPost]
    public async Task<ActionResult<MessageModel>> RequestProvideToken([FromBody] EmailRequestModel email)
    {
        try
        {
            await _mailService.RequestProvider(email.Content);
        }
        catch (ArgumentException e)
        {
            _logger.LogError(e, "Email was not valid");
            return BadRequest(new ErrorModel(400, "Email was not valid"));
        }
        catch (EmailProviderExistsException e)
        {
            _logger.LogError(e, "Email already has authorization");
            return StatusCode((int)HttpStatusCode.Conflict, new ErrorModel(StatusCodes.Status409Conflict, "The email already has authorization"));
        }
        
        return Ok(new MessageModel("Created provider session: " + email));
    }

    /// <summary>
    /// Endpoint called from Admin apps to approve a provider request. Requires Admin rights and is protected.
    /// </summary>
    /// <param name="email"></param>
    /// <returns>A 202 request if successfull. A 400 response if the email is not valid</returns>
    [Authorize(Roles = Roles.Admin)]
    [HttpPost]
    [ProducesResponseType(typeof(MessageModel), 200)]
    [ProducesResponseType(typeof(ErrorModel), 400)]
    public async Task<ActionResult<MessageModel>> ApproveProvider([FromBody] EmailRequestModel email)
    {
        try
        {
            await _mailService.ApproveProvider(email.Content);
        }
        catch (ArgumentException e)
        {
            _logger.LogError(e, "Approval failed");
            return BadRequest(new ErrorModel(StatusCodes.Status400BadRequest, e.Message));
        }
        
        return StatusCode(StatusCodes.Status202Accepted, new MessageModel("Created new upload token: " + email));
    }
    
    /// <summary>
    /// Endpoint called from admin apps to reject a provider request. Requires admin rights and is protected.
    /// </summary>
    /// <param name="email"></param>
    /// <returns>A 202 request if successfull. 400 response if the email is not valid.</returns>
    [Authorize(Roles = Roles.Admin)]
    [HttpPost]
    [ProducesResponseType(typeof(MessageModel), 202)]
    [ProducesResponseType(typeof(ErrorModel), 400)]
    public async Task<ActionResult<MessageModel>> RejectProvider([FromBody] EmailRequestModel email)
    {
        try
        {
            await _mailService.RejectProvider(email.Content);
        }
        catch (ArgumentException e)
        {
            _logger.LogError(e, "Rejection failed");
            return BadRequest(new ErrorModel(400, e.Message));
        }
        
        return Accepted(new MessageModel("Rejected provider token"));
    }
    
    /// <summary>
    /// Endpoint called by DorvoZa Addon to exchange their email which is linked to their uploader token
    /// with a mail provider token (session) which tells we can use their uploader tokens 
    /// </summary>
    /// <param name="email"></param>
    /// <returns>A 200 response with either empty string if not approved or a sessionId</returns>
    [AllowAnonymous]
    [HttpPost]
    [ProducesResponseType(typeof(TokenModel), 200)]
    [ProducesResponseType(typeof(ErrorModel), 400)]
    public async Task<ActionResult<TokenModel>> GetProvideToken([FromBody] string email)
    {
        try
        {
            var token = await _mailService.GetProvider(email);

            return Ok(new TokenModel
            {
                Token = token
            });
        }
        catch (LicenseUploadException e)
        {
            _logger.LogError(e, "Could not get upload token");
            return BadRequest(new ErrorModel(StatusCodes.Status400BadRequest, e.Message));
        }
        catch (UploadTokenRequiredException e)
        {
            _logger.LogError(e, "Email is not verified");
            return BadRequest(new ErrorModel(StatusCodes.Status400BadRequest, e.Message));
        }
    }
}
