namespace DorvoZa_Identity.Service.Oidc
{
    /// <summary>
    /// Where the tuner app signs in. The defaults point at http://127.0.0.1:5055; the app sets them
    /// before the first <see cref="LoginService"/> is made.
    /// </summary>
    public static class OidcConfig
    {
        public static string AuthorityUri { get; set; } = "http://127.0.0.1:5055";
        public static string ClientId { get; set; } = "dorvoza-identity";
        public static string Scope { get; set; } = "openid profile offline_access";

        /// <summary>
        /// Loopback address <see cref="HttpListenerCallback"/> listens on for the redirect ("localhost":
        /// HttpListener may bind it without administrator rights).
        /// </summary>
        public static string CallBackUrl { get; set; } = "http://localhost:7890/callback/";

        public static string LogoutUri { get; set; } = "http://127.0.0.1:5055/connect/endsession";

        /// <summary>Page the provider sends the browser to after sign-out.</summary>
        public static string HomeUrl { get; set; } = "http://localhost:7890/";
    }
}
