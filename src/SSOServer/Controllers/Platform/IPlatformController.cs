namespace SSOServer.Controllers.Platform;

/// <summary>
/// The OIDC protocol endpoints of the platform; paths are relative to <see cref="Endpoints.Base"/>.
/// </summary>
public interface IPlatformController
{
    public static class Endpoints
    {
        /// <summary>
        /// The provider is mounted under /sso on the broker, whose own /userinfo belongs to the entitlements API.
        /// </summary>
        public const string Base = "sso";

        public const string Authorize = "authorize";
        public const string JWKS = "jwks";
        public const string OIDCConfiguration = ".well-known/openid-configuration";
        public const string Register = "register";
        public const string Token = "token";
        public const string UserInfo = "userinfo";
    }
}
