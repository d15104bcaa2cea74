namespace DorvoZa.Identity.Auth;

public partial class F29A8F0A
{
}
