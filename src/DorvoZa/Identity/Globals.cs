namespace DorvoZa.Identity
{
    /// <summary>
    /// Process-wide settings and state of the Keycloak desktop sign-in (Interactive, Refresh, TokenIdentity,
    /// ServerSocket). The Keycloak realm and client are settings: point them at the realm before signing in.
    /// </summary>
    public static class Globals
    {
        // Keycloak realm ("{server}/realms/{realm}") and the public client that signs in with PKCE.
        public static string Local_authority = "http://localhost:8080/realms/sysafen";
        public static string Local_client_id = "sysafen-desktop";
        public static string Redirect_uri = "http://127.0.0.1:7890/callback";
        public static string Scopes = "openid profile email offline_access";

        // Tokens of the signed-in user.
        public static string? Access_Token;
        public static string? Refresh_Token;

        // Folder of the roaming data (the token cache sits under it).
        public static string gRoaming = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SYSAFEN");

        // Automation socket: how long (ms) ServerSocket waits for a token, what it received, and where it listens.
        public static long AutomationTimeSocket = 60000;
        public static string? SocketTokenJwt;
        public static string? AutomationStatus;
        public static string? UserEmail;
        public static int LocalhostHttpPort = 5600;
        public static int currentClientIndex;
    }
}
