using SSOServer.Data;
using System.IdentityModel.Tokens.Jwt;

namespace SSOServer.Services;

public interface IJWTService
{
    string IssueJWT(Application application, int? userId);

    JwtSecurityToken VerifyJWT(string jwt);
}
