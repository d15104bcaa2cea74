using System.IdentityModel.Tokens.Jwt;

namespace DorvoZa.Identity.Jwt;

public partial class JwtUtils
{
    /// <summary>Reads a compact JWT without validating it.</summary>
    public static JwtSecurityToken ReadToken(string token) => new JwtSecurityTokenHandler().ReadJwtToken(token);
}
