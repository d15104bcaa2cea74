/*
 * Renders the SAML HTTP-POST binding page: a form aimed at the ACS URL that holds the base64
 * response and, when present, the RelayState, which an inline script submits as soon as it loads.
 * A noscript block offers a manual Submit button for browsers without JavaScript. The caller must
 * set the view model, as the SAML endpoints do, because its fields are read during rendering.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;

namespace DorvoZa.Identity.UI.Pages.Saml;

[Route("/saml/sso/post")]
[Layout(typeof(UI.Shared.SecondaryLayout))]
public class SsoPostBinding : ComponentBase
{
    [Parameter] public SsoPostBindingViewModel ViewModel { get; set; } = null!;

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        // Sequence numbers are fixed literals so the renderer can compare trees; the title
        // fragment starts its own numbering at 0.
        builder.OpenComponent<PageTitle>(0);
        builder.AddAttribute(1, "ChildContent", (RenderFragment)(title => title.AddContent(0, "Redirecting...")));
        builder.CloseComponent();

        builder.OpenElement(2, "form");
        builder.AddAttribute(3, "id", "samlForm");
        builder.AddAttribute(4, "method", "post");
        builder.AddAttribute(5, "action", ViewModel.AssertionConsumerServiceUrl);

        builder.OpenElement(6, "input");
        builder.AddAttribute(7, "type", "hidden");
        builder.AddAttribute(8, "name", "SAMLResponse");
        // The HTTP-POST binding carries the response XML base64-encoded.
        builder.AddAttribute(9, "value", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(ViewModel.SamlResponse)));
        builder.CloseElement();

        // An empty RelayState is left out entirely instead of being sent as a blank field.
        if (!string.IsNullOrEmpty(ViewModel.RelayState))
        {
            builder.OpenElement(10, "input");
            builder.AddAttribute(11, "type", "hidden");
            builder.AddAttribute(12, "name", "RelayState");
            builder.AddAttribute(13, "value", ViewModel.RelayState);
            builder.CloseElement();
        }

        builder.OpenElement(14, "noscript");
        builder.OpenElement(15, "p");
        builder.AddContent(16, "Your browser does not support JavaScript. Please click Submit.");
        builder.CloseElement();
        builder.OpenElement(17, "input");
        builder.AddAttribute(18, "type", "submit");
        builder.AddAttribute(19, "value", "Submit");
        builder.CloseElement();
        builder.CloseElement();

        builder.CloseElement();

        // The script comes after the closed form, so the element with id samlForm already exists
        // when the script runs.
        builder.AddMarkupContent(20, "<script>\n    document.getElementById('samlForm').submit();\n</script>");
    }
}
