using Operations;

namespace DorvoZa.Contracts.Auth.Update;

public class UpdateRequest
{
    public string UserId { get; set; } = "";
    public string Username { get; set; } = "";
    public List<LicenseType> ActiveLicenses { get; set; } = [];
}
