using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DorvoZa.Identity.Pages.RedirectLanding;

public class RedirectConfirmViewModel
{
    public string? ClientId { get; set; }
    public string? ClientName { get; set; }
    public string? TargetUrl { get; set; }
    public string? UserEmail { get; set; }
    public string? RelayState { get; set; }
}

public class RedirectPageViewModel
{
    public string Type { get; set; } = "";
    public string UserEmail { get; set; } = "";
    public string AppName { get; set; } = "";
    public string? SubscriptionId { get; set; }
    public string? OverrideStatus { get; set; }
    public string? Reason { get; set; }
    public string? ReturnUrl { get; set; }
}

/// <summary>
/// Asks the user to confirm going on to a client: Continue posts (with any RelayState) to the target URL.
/// </summary>
[Layout(typeof(UI.Shared.SecondaryLayout))]
public class RedirectConfirm : ComponentBase
{
    [Parameter] public RedirectConfirmViewModel ViewModel { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Continue?")));
        builder.CloseComponent();

        builder.OpenElement(2, "p");
        builder.AddContent(3, $"{ViewModel.ClientName} wants to sign you in as {ViewModel.UserEmail}.");
        builder.CloseElement();

        builder.OpenElement(4, "form");
        builder.AddAttribute(5, "method", "post");
        builder.AddAttribute(6, "action", ViewModel.TargetUrl);
        if (!string.IsNullOrEmpty(ViewModel.RelayState))
        {
            builder.OpenElement(7, "input");
            builder.AddAttribute(8, "type", "hidden");
            builder.AddAttribute(9, "name", "RelayState");
            builder.AddAttribute(10, "value", ViewModel.RelayState);
            builder.CloseElement();
        }
        builder.OpenElement(11, "input");
        builder.AddAttribute(12, "type", "submit");
        builder.AddAttribute(13, "value", "Continue");
        builder.CloseElement();
        builder.CloseElement();
    }
}
