/*
 * Names the application kinds; AuthenticationOptions keys its policy map by these values.
 */
namespace SSOServer.Models;

public enum ApplicationType
{
    Management,
    DorvoZa,
    SSO,
    Learning
}
