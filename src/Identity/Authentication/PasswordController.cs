/*
 * Runs the same token-bound password-change flow, with the client context keyed by the return URL
 * rather than the token. The GET action accepts null parameters and fills UserName from the
 * token's AllowedUser. A null store token is treated like an invalid one on both GET and POST.
 * BuildNewPasswordView fills in the client id before rendering, and a successful change redirects
 * to the posted ReturnUrl.
 */
using Identity.Interfaces;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace Identity.Authentication;
#pragma warning disable CS1591

public partial class PasswordController : Controller
{
    private readonly IAccountStore _appUserStore;
    private readonly IClientStore _client;
    private readonly ILogger _logger;

    public PasswordController(IAccountStore appUserStore, IClientStore client, ILogger<PasswordController> logger)
    {
        _appUserStore = appUserStore;
        _client = client;
        _logger = logger;
    }

    /// <include file="docs.xml" path="IdentityControllers/Account/ResetPassword/*" />
    [HttpGet]
    public async Task<IActionResult> NewPassword(string? token, string? returnUrl)
    {
        var dbToken = await _appUserStore.GetChangeTokenAsync();

        // The property pattern matches only a non-null token whose IsValid is true. A null result
        // from the store also leads to the not-found view.
        if (dbToken is not { IsValid: true })
        {
            return new NotFoundViewResult("InvalidResetParameters", new ResetPasswordViewErrorModel { Token = token, ReturnUrl = returnUrl });
        }

        // The client is resolved from returnUrl, which may still be null at this point because the
        // query parameters are nullable.
        var cc = await _client.GetContextAsync(returnUrl);

        var vm = new NewPasswordViewModel
        {
            AllowedUsername = dbToken.AllowedLogin,
            Website = cc.ClientId,
            UserName = dbToken.AllowedUser,
            Token = token,
            ReturnUrl = returnUrl,
        };

        return await BuildNewPasswordView("NewPassword", vm);
    }

    /// <include file="docs.xml" path="IdentityControllers/Account/ResetPassword/*" />
    [HttpPost]
    public async Task<IActionResult> NewPassword(NewPasswordViewModel model)
    {
        var dbToken = await _appUserStore.GetChangeTokenAsync();

        if (model.Token is null || model.ReturnUrl is null)
        {
            return new NotFoundViewResult("InvalidResetParameters", new ResetPasswordViewErrorModel { Token = model.Token, ReturnUrl = model.ReturnUrl });
        }

        // The null check runs first, so IsValidPair is only called on a token that exists.
        if (dbToken is null || !dbToken.IsValidPair(model.Token, model.ReturnUrl))
        {
            return new NotFoundViewResult("InvalidResetParameters", new ResetPasswordViewErrorModel { Token = model.Token, ReturnUrl = model.ReturnUrl });
        }

        return await ModifyPasswordAndRemoveToken(model);
    }

    private async Task<IActionResult> BuildNewPasswordView(string view, NewPasswordViewModel vm)
    {
        // The client context is fetched again on every render, keyed by the model's ReturnUrl.
        // This applies to error re-renders as well as the first render.
        var client = await _client.GetContextAsync(vm.ReturnUrl);
        vm.Website ??= client.ClientId;
        vm.Website ??= client.ClientId;
        return await BuildModifyPasswordView(view, vm);
    }

    private async Task<IActionResult> ModifyPasswordAndRemoveToken(NewPasswordViewModel model)
    {
        var dbToken = await _appUserStore.GetChangeTokenAsync();

        if (ParametersAreEmpty(model.Token, model.ReturnUrl))
        {
            return new NotFoundViewResult("InvalidResetParameters", new ResetPasswordViewErrorModel
            {
                Token = model.Token,
                ReturnUrl = model.ReturnUrl
            });
        }

        // Because this uses string equality, two null passwords are equal and pass this check.
        if (model.NewPassword != model.RepeatPassword)
        {
            var error = new ValidationResult("PasswordsDoNotMatch", "Die angegebenen Passwörter stimmen nicht überein.");
            // UserName is passed back into the error model, so the rebuilt form still shows which
            // account the change applies to.
            return await BuildNewPasswordView("NewPassword", BuildPasswordSetViewModelFromError(error, model.Token, model.ReturnUrl, model.UserName));
        }

        // Try to change the password for the given token
        var sanityResult = await _appUserStore.ChangePasswordAndVerifyTokenAsync(
            model.Token!,
            model.ReturnUrl!,
            model.NewPassword);

        // Only the store's IsValid flag separates success from failure here. The form comes back
        // with an InvalidResetParameters error rather than a not-found page.
        if (!sanityResult.IsValid)
        {
            var error = new ValidationResult("InvalidResetParameters", model.NewPassword ?? string.Empty);
            return await BuildNewPasswordView("NewPassword", BuildPasswordSetViewModelFromError(error, model.Token, model.ReturnUrl, model.UserName));
        }

        // The null-forgiving operator relies on ParametersAreEmpty having rejected a null or blank
        // ReturnUrl earlier in this method.
        return Redirect(model.ReturnUrl!);
    }

    private async Task<IActionResult> BuildModifyPasswordView(string view, NewPasswordViewModel vm)
    {
        return View(view, vm);
    }

    /// <include file="docs.xml" path="IdentityControllers/Account/InvalidToken/*" />
    [HttpGet]
    public IActionResult InvalidToken()
    {
        // The action name differs from the view it renders, which is RecoveryInvalidToken.
        return View("RecoveryInvalidToken");
    }

    /// <include file="docs.xml" path="IdentityControllers/Account/InvalidParameters/*" />
    [HttpGet]
    public IActionResult InvalidResetParameters()
    {
        return View("InvalidResetParameters");
    }

    /// <summary>Pr&uuml;ft, ob der angegebene Autorisierungstoken oder der r&uuml;ckleitende Client (returnUrl) g&uuml;ltig sind.</summary>
    /// <param name="authToken">Der Autorisierungstoken, mit der eine Aktion authorisiert wird.</param>
    /// <param name="returnUrl">Die R&uuml;ckleitungsziel (Client) der Anfrage.</param>
    private static bool ParametersAreEmpty(string? authToken, string? returnUrl)
    {
        // For example, (null, "/cb") and ("t", "  ") both return true, while ("t", "/cb") returns
        // false.
        return string.IsNullOrWhiteSpace(authToken) || string.IsNullOrWhiteSpace(returnUrl);
    }
}
