/*
 * Holds an MVC controller whose only dependency is the bound AppSettings, unwrapped from IOptions
 * in the constructor, which carries the FTP server address, user name and password.
 */
using DorvoZa.Identity.Configs;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Options;
using DorvoZa.Identity.Services;
using Microsoft.AspNetCore.Authentication.Cookies;
using Microsoft.AspNetCore.Authentication.OpenIdConnect;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Options;

#pragma warning disable ASP0023
#pragma warning disable CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.

namespace DorvoZa.Identity.Controllers
{
    public class FtpController : Controller
    {
        private readonly AppSettings _appSettings;

        public FtpController(IOptions<AppSettings> appSettings)
        {
            // Value is read once per controller instance, and MVC creates a controller per
            // request.
            _appSettings = appSettings.Value;
        }

    }
}
#pragma warning restore CS8632 // The annotation for nullable reference types should only be used in code within a '#nullable' annotations context.
