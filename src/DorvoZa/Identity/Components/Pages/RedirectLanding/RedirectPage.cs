using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using DorvoZa.Identity.Pages.RedirectLanding;

namespace DorvoZa.Identity.Components.Pages.RedirectLanding;

/// <summary>
/// Tells the user why going on to an app was refused (type, app, reason, subscription and override state).
/// </summary>
[Layout(typeof(UI.Shared.SecondaryLayout))]
public class RedirectPage : ComponentBase
{
    [Parameter] public RedirectPageViewModel ViewModel { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, ViewModel.AppName)));
        builder.CloseComponent();

        builder.OpenElement(2, "section");
        builder.AddAttribute(3, "data-type", ViewModel.Type);
        builder.OpenElement(4, "h1");
        builder.AddContent(5, ViewModel.AppName);
        builder.CloseElement();
        builder.OpenElement(6, "p");
        builder.AddContent(7, $"{ViewModel.UserEmail}: {ViewModel.Reason}");
        builder.CloseElement();
        if (ViewModel.SubscriptionId != null || ViewModel.OverrideStatus != null)
        {
            builder.OpenElement(8, "p");
            builder.AddContent(9, $"{ViewModel.SubscriptionId} {ViewModel.OverrideStatus}".Trim());
            builder.CloseElement();
        }
        if (ViewModel.ReturnUrl != null)
        {
            builder.OpenElement(10, "a");
            builder.AddAttribute(11, "href", ViewModel.ReturnUrl);
            builder.AddContent(12, "Back");
            builder.CloseElement();
        }
        builder.CloseElement();
    }
}
