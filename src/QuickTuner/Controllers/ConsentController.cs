using System.Security.Claims;
using Duende.IdentityModel;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Mvc;
using QuickTuner.BL.Models;
using QuickTuner.DL.AspNetIdentity.Mvc;
using QuickTuner.DL.Models;
using SYSAFEN.Identity.Entities;

namespace QuickTuner.Controllers;

/// <summary>
/// Controls actions for consent.
/// </summary>
public class ConsentController : DefaultConsentController<ApplicationUser, ApplicationRole>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ConsentController"/> class.
    /// </summary>
    public ConsentController()
    {
    }

    #region DI

    /// <summary>
    /// Initializes a new instance of the <see cref="ConsentController"/> class.
    /// </summary>
    public ConsentController(
        ILocalServerContext localServerContext, IQtIdentityServerUserInteraction<ApplicationUser, ApplicationRole>? qtIdentityServerUserInteraction)
        : base(localServerContext, qtIdentityServerUserInteraction)
    {
    }

    #endregion
}
