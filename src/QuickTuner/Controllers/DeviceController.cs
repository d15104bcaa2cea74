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
/// Controls actions for device.
/// </summary>
public class DeviceController : DefaultDeviceController<ApplicationUser, ApplicationRole>
{
    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceController"/> class.
    /// </summary>
    public DeviceController()
    {
    }

    #region DI

    /// <summary>
    /// Initializes a new instance of the <see cref="DeviceController"/> class.
    /// </summary>
    public DeviceController(
              ILocalServerContext localServerContext, IQtIdentityServerUserInteraction<ApplicationUser, ApplicationRole>? qtIdentityServerUserInteraction)
              : base(localServerContext, qtIdentityServerUserInteraction)
    {
    }
    #endregion
}
