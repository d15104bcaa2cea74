/*
 * Holds the fixed OIDC client settings that IdentityClient uses and builds the passphrase that
 * TokenStore hashes into its XOR key.
 */
namespace DorvoZa.Identity;

public static partial class IdentityConfig
{
    public const string ClientId     = "YOUR_CLIENT_ID";
    public const string Authority    = "https://identity.tuning.example";
    public const string Email        = "devsupport@tuning.example";
    public const string RedirectUri  = "http://127.0.0.1:53682/callback/";
    public const string DesktopScope = "openid YOUR_API_SCOPE";

    public static string EncryptionKey
    {
        get
        {
            // Because the machine name is mixed in, a token file written on one computer will not
            // decode on another.
            string computerName = Environment.MachineName;
            string p1 = F29A8F0A.UA25FF72(1008007416u);
            string p2 = F29A8F0A.UA25FF72(2932162006u);
            return $"{p1}{s_bbk1}{p2}{computerName}{p1}";
        }
    }
}
