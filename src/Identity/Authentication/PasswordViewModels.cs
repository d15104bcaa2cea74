using Microsoft.AspNetCore.Mvc.ModelBinding;
#pragma warning disable CS1591

namespace Identity.Authentication;

/// <summary>Eingaben und Anzeige des Formulars zum Setzen eines neuen Passworts.</summary>
public sealed class NewPasswordViewModel
{
    public string? Token { get; set; }
    public string? ReturnUrl { get; set; }
    public string? Website { get; set; }
    public string? ClientName { get; set; }
    public string? UserName { get; set; }
    public string? AllowedUsername { get; set; }
    public string? NewPassword { get; set; }
    public string? RepeatPassword { get; set; }

    /// <summary>Ein neues Formular nach einem Fehler; der Fehler steht im ModelState unter seinem Schlüssel.</summary>
    internal static NewPasswordViewModel FromError(ModelStateDictionary modelState, ValidationResult error,
        string? token, string? returnUrl, string? userName)
    {
        modelState.AddModelError(error.Key, error.Message);
        return new NewPasswordViewModel { Token = token, ReturnUrl = returnUrl, UserName = userName, AllowedUsername = userName };
    }
}

/// <summary>Modell der Fehlerseite bei ungültigen Reset-Parametern.</summary>
public sealed class ResetPasswordViewErrorModel
{
    public string? Token { get; init; }
    public string? ReturnUrl { get; init; }
}

/// <summary>Ein Prüfungsfehler: Schlüssel und Meldung.</summary>
public sealed record ValidationResult(string Key, string Message);

public partial class PasswordController
{
    private NewPasswordViewModel BuildPasswordSetViewModelFromError(ValidationResult error, string? token, string? returnUrl, string? userName) =>
        NewPasswordViewModel.FromError(ModelState, error, token, returnUrl, userName);
}

public partial class CpController
{
    private NewPasswordViewModel BuildPasswordSetViewModelFromError(ValidationResult error, string? token, string? returnUrl, string? userName) =>
        NewPasswordViewModel.FromError(ModelState, error, token, returnUrl, userName);
}
