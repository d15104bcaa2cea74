using System.Security.Claims;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using QuickTuner.BL.Models;
using QuickTuner.DL.Models;
using SYSAFEN.Identity.Entities;

namespace QuickTuner.Controllers;

/// <summary>
/// Controls the actions for account.
/// </summary>
public class AccountController : DefaultAccountController<ApplicationUser, ApplicationRole>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AccountController"/> class.
    /// </summary>
    public AccountController()
    {
    }

    #region DI

    /// <summary>
    /// Initializes a new instance of the <see cref="AccountController"/> class.
    /// </summary>
    public AccountController(
        ILocalServerContext localServerContext, IQtIdentityServerUserInteraction<ApplicationUser, ApplicationRole>? qtIdentityServerUserInteraction)
        : base(localServerContext, qtIdentityServerUserInteraction)
    {
    }
    #endregion
}
