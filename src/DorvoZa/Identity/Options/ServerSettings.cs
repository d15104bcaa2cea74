namespace DorvoZa.Identity.Options
{
    /// <summary>
    /// Server settings KeyManager reads: where keys.json and jwks.json are kept, the published key id and
    /// the JWS algorithm named in the JWKS.
    /// </summary>
    public class ServerSettings
    {
        public string DataDirectory { get; set; } = "data";
        public string KeyId { get; set; } = "";
        public SecuritySettings Security { get; set; } = new();
    }

    public class SecuritySettings
    {
        public string Algorithm { get; set; } = "RS256";
    }
}
