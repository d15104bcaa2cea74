// Stands in for the QuickTuner identity-server UI library (QuickTuner.BL / QuickTuner.DL, not served on NuGet):
// the generic MVC base controllers that QuickTuner's Account, Consent and Device controllers derive from, and
// the two services their constructors take. Written from those callers: only the two constructors each. The
// library's actions (login, consent, device-code pages) are not here, so the three controllers serve no route.
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;
using QuickTuner.BL.Models;
using QuickTuner.DL.Models;

namespace QuickTuner.BL.Models
{
    /// <summary>The local identity server the UI runs in.</summary>
    public interface ILocalServerContext
    {
    }
}

namespace QuickTuner.DL.Models
{
    /// <summary>The identity server's user-interaction service (login, consent and device requests).</summary>
    public interface IQtIdentityServerUserInteraction<TUser, TRole>
        where TUser : IdentityUser
        where TRole : IdentityRole
    {
    }

    public abstract class DefaultAccountController<TUser, TRole> : Controller
        where TUser : IdentityUser
        where TRole : IdentityRole
    {
        protected DefaultAccountController() { }

        protected DefaultAccountController(ILocalServerContext localServerContext, IQtIdentityServerUserInteraction<TUser, TRole>? interaction) { }
    }
}

namespace QuickTuner.DL.AspNetIdentity.Mvc
{
    public abstract class DefaultConsentController<TUser, TRole> : Controller
        where TUser : IdentityUser
        where TRole : IdentityRole
    {
        protected DefaultConsentController() { }

        protected DefaultConsentController(ILocalServerContext localServerContext, IQtIdentityServerUserInteraction<TUser, TRole>? interaction) { }
    }

    public abstract class DefaultDeviceController<TUser, TRole> : Controller
        where TUser : IdentityUser
        where TRole : IdentityRole
    {
        protected DefaultDeviceController() { }

        protected DefaultDeviceController(ILocalServerContext localServerContext, IQtIdentityServerUserInteraction<TUser, TRole>? interaction) { }
    }
}
