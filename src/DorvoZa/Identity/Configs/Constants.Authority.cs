namespace DorvoZa.Identity.Configs
{
    public partial class Constants
    {
        /// <summary>The OIDC authority of NativeAuthenticator (env DORVOZA_NATIVE_AUTHORITY).</summary>
        public static string Authority { get; set; } =
            Environment.GetEnvironmentVariable("DORVOZA_NATIVE_AUTHORITY") ?? "https://login.example";
    }
}
