using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace DorvoZa.Identity.UI.Shared;

/// <summary>
/// The plain layout of the secondary pages (SAML post binding, redirect landing): the page body in a main element.
/// </summary>
public class SecondaryLayout : LayoutComponentBase
{
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "main");
        builder.AddContent(1, Body);
        builder.CloseElement();
    }
}
