namespace DorvoZa.Service.Identity.Login
{
    /// <summary>Names of the values a login keeps in the web session.</summary>
    public static class SessionProperties
    {
        /// <summary>The AuthorizeState of the login request that was sent.</summary>
        public const string State = "oidc.state";
    }
}
