/*
 * Runs a password-change form tied to the change token held by the account store. The GET action
 * loads that token and shows the InvalidResetParameters not-found view unless it is valid.
 * Otherwise it fills a NewPasswordViewModel with the allowed login and the client's id and name.
 * The POST action checks the posted token and return URL against the stored token before changing
 * the password. Every form render goes through BuildNewPasswordView, which tops up missing client
 * fields and then calls BuildModifyPasswordView. A successful change redirects to the posted
 * ReturnUrl, while a failed one re-renders the form with an error.
 */
using Identity.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace Identity.Authentication;

public partial class CpController : Controller
{
    private readonly IAccountStore _appUserStore;
    private readonly IClientStore _client;

    public CpController(IAccountStore appUserStore, IClientStore client)
    {
        _appUserStore = appUserStore;
        _client = client;
    }

    [HttpGet]
    public async Task<IActionResult> NewPassword(string token, string returnUrl)
    {
        var dbToken = await _appUserStore.GetChangeTokenAsync();

        // The token is checked before the client store is queried, so an invalid token never
        // triggers a client lookup.
        if (!dbToken.IsValid)
        {
            return new NotFoundViewResult("InvalidResetParameters",
                new ResetPasswordViewErrorModel { Token = token, ReturnUrl = returnUrl });
        }

        // The client context is looked up by the query token, and its ClientId becomes the view
        // model's Website.
        var cc = await _client.GetContextAsync(token);

        var vm = new NewPasswordViewModel
        {
            AllowedUsername = dbToken.AllowedLogin,
            Website = cc.ClientId,
            ClientName = cc.ClientName,
            Token = token,
            ReturnUrl = returnUrl
        };

        return await BuildNewPasswordView("NewPassword", vm);
    }

    [HttpPost]
    public async Task<IActionResult> NewPassword(NewPasswordViewModel model)
    {
        var dbToken = await _appUserStore.GetChangeTokenAsync();

        // Null values are rejected here so that IsValidPair only receives non-null strings.
        // Whitespace-only values still pass and are caught later by ParametersAreEmpty.
        if (model.Token is null || model.ReturnUrl is null)
        {
            return new NotFoundViewResult("InvalidResetParameters",
                new ResetPasswordViewErrorModel { Token = model.Token, ReturnUrl = model.ReturnUrl });
        }

        // The token and return URL must match the stored token together as a pair. A valid token
        // posted with another client's return URL is rejected.
        if (!dbToken.IsValidPair(model.Token, model.ReturnUrl))
        {
            return new NotFoundViewResult("InvalidResetParameters",
                new ResetPasswordViewErrorModel { Token = model.Token, ReturnUrl = model.ReturnUrl });
        }

        return await ModifyPasswordAndRemoveToken(model);
    }

    private async Task<IActionResult> BuildNewPasswordView(string view, NewPasswordViewModel vm)
    {
        var client = await _client.GetContextAsync(vm.Token);
        // The ??= operators keep values that are already set, so only fields still null get the
        // client's id and name.
        vm.Website ??= client.ClientId;
        vm.ClientName ??= client.ClientName;
        return await BuildModifyPasswordView(view, vm);
    }

    private async Task<IActionResult> ModifyPasswordAndRemoveToken(NewPasswordViewModel model)
    {
        var dbToken = await _appUserStore.GetChangeTokenAsync();

        if (ParametersAreEmpty(model.Token, model.ReturnUrl))
        {
            return new NotFoundViewResult("InvalidResetParameters",
                new ResetPasswordViewErrorModel { Token = model.Token, ReturnUrl = model.ReturnUrl });
        }

        // This is plain string equality, so two null passwords count as matching and go on to the
        // store.
        if (model.NewPassword != model.RepeatPassword)
        {
            var error =
                new ValidationResult("PasswordsDoNotMatch", "Die angegebenen Passwörter stimmen nicht überein.");
            return await BuildNewPasswordView("NewPassword",
                BuildPasswordSetViewModelFromError(error, model.Token, model.ReturnUrl,
                    model.AllowedUsername));
        }

        // The store changes the password and verifies the token in one call. Only the result's
        // IsValid flag decides between re-rendering and redirecting.
        var result = await _appUserStore.ChangePasswordAndVerifyTokenAsync(model.Token, model.ReturnUrl, model.NewPassword);

        if (!result.IsValid)
        {
            var error =
                new ValidationResult("InvalidResetParameters", model.NewPassword ?? string.Empty);
            return await BuildNewPasswordView("NewPassword",
                BuildPasswordSetViewModelFromError(error, model.Token, model.ReturnUrl,
                    model.AllowedUsername));
        }

        // ReturnUrl cannot be null here because ParametersAreEmpty has already rejected null,
        // empty and whitespace values.
        return Redirect(model.ReturnUrl!);
    }

    private async Task<IActionResult> BuildModifyPasswordView(string view, NewPasswordViewModel vm)
    {
        return View(view, vm);
    }

    public IActionResult InvalidToken()
    {
        return View("RecoveryInvalidToken");
    }

    public IActionResult InvalidResetParameters()
    {
        return View("InvalidResetParameters");
    }

    /// <summary>
    /// Returns true if either value is null, empty or whitespace only. For example, ("abc", " ")
    /// gives true and ("abc", "/x") gives false.
    /// </summary>
    private static bool ParametersAreEmpty(string authToken, string returnUrl)
    {
        return string.IsNullOrWhiteSpace(authToken) || string.IsNullOrWhiteSpace(returnUrl);
    }
}
