using DorvoZa.Core.Identity.Models;

namespace DorvoZa.Core.Identity;

public partial class RemoteIdentityProvider
{
    public Profile? Principal { get; private set; }
    public string? AccessToken { get; private set; }
    public string? RefreshToken { get; private set; }
    public DateTimeOffset ExpiresAt { get; private set; }
}
