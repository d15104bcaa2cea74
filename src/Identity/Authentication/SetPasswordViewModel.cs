/*
 * Immutable form model holding a terms-acceptance flag and the new password entered twice. Both
 * password labels come from TranslationStrings resource keys.
 */
using System.ComponentModel.DataAnnotations;
#pragma warning disable CS1591

namespace Identity.Authentication;

public sealed record SetPasswordViewModel
{
    public bool AcceptTerms { get; init; }
    [Display(Name = "new_password", ResourceType = typeof(TranslationStrings))]
    public string? NewPassword { get; init; }

    [Display(Name = "repeat_password", ResourceType = typeof(TranslationStrings))]
    public string? RepeatPassword { get; init; }
}
