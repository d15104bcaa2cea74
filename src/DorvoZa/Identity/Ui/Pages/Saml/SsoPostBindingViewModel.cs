namespace DorvoZa.Identity.UI.Pages.Saml;

public class SsoPostBindingViewModel
{
    public string SamlResponse { get; set; } = "";
    public string? RelayState { get; set; }
    public string? AssertionConsumerServiceUrl { get; set; }
}
