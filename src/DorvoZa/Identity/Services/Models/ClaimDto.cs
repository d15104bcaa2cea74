/*
 * Plain type and value pair, copied from each userinfo claim by AuthService.
 */
namespace DorvoZa.Identity.Services.Models;

public class ClaimDto
{
    public string Type { get; set; } = "";
    public string Value { get; set; } = "";
}
