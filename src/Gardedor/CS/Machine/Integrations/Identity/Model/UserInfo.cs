namespace Gardedor.CS.Machine.Integrations.Identity.Model;

public class UserInfo
{
    public string? Sub { get; set; }
    public string? PhoneNumber { get; set; }
    public string? PreferredUsername { get; set; }
}
