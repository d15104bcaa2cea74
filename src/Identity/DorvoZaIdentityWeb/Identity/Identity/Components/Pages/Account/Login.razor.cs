using Microsoft.AspNetCore.Components;

namespace DorvoZa.Identity.Components.Pages.Account;

public partial class Login
{
    [Inject] private Requests Requests { get; set; } = null!;
    [Inject] private Toast Toast { get; set; } = null!;

    /// <summary>The code the administrator gave the user.</summary>
    private string _code = "";

    /// <summary>Which kind of code is entered; its name is the API segment that validates it.</summary>
    private CodeType _codeType = CodeType.Access;
}

public enum CodeType
{
    Access
}
