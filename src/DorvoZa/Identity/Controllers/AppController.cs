/*
 * Holds an MVC controller that receives the auto-update service and the bound application settings
 * through constructor injection and keeps both in read-only fields for its actions to use.
 */
using System.Text.Json;
using DorvoZa.Identity.AppAutoUpdater;
using DorvoZa.Identity.Configs;
using DorvoZa.Identity.Options;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

#pragma warning disable ASP0023
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
namespace DorvoZa.Identity.Controllers
{
    public class AppController : Controller
    {
        private readonly AutoUpdateService _autoUpdateService;
        private readonly AppSettings _appSettings;

        public AppController(AutoUpdateService autoUpdateService, IOptions<AppSettings> appSettings)
        {
            _autoUpdateService = autoUpdateService;
            // Unwraps the options once, so this field keeps the same AppSettings instance for the
            // controller's lifetime.
            _appSettings = appSettings.Value;
        }


    }
}
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
