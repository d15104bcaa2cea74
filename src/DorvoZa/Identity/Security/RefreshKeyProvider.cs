using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Nodes;
using DorvoZa.Identity.Ui;
using Org.BouncyCastle.Crypto.Parameters;

namespace DorvoZa.Identity.Security;

/// <summary>
/// The broker's own keys under the output folder's "keys": an HMAC key with the token-id epoch
/// ({"k","jti_epoch"}) and the Ed25519 key that signs the tokens handed to children ({"kid","d"}).
/// A missing file is made anew; deleting both regenerates the keys at the next start.
/// </summary>
public sealed class RefreshKeyProvider
{
    private static string KeyDir => Path.Combine(UiSettings.GetOutDir(), "keys");

    public string HmacPath => Path.Combine(KeyDir, "refresh-hmac.json");
    public string Ed25519Path => Path.Combine(KeyDir, "signing-ed25519.json");

    public (byte[] Key, long Epoch) GetHmacKey()
    {
        var doc = LoadOrCreate(HmacPath, () => new JsonObject { ["k"] = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)), ["jti_epoch"] = 0L });
        return (Convert.FromBase64String((string)doc["k"]!), (long?)doc["jti_epoch"] ?? 0);
    }

    public (string Kid, Ed25519PrivateKeyParameters Key) GetSigningKey()
    {
        var doc = LoadOrCreate(Ed25519Path, () => new JsonObject
        {
            ["kid"] = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant(),
            ["d"] = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
        });
        return ((string)doc["kid"]!, new Ed25519PrivateKeyParameters(Convert.FromBase64String((string)doc["d"]!)));
    }

    private static JsonObject LoadOrCreate(string path, Func<JsonObject> create)
    {
        if (File.Exists(path)) return JsonNode.Parse(File.ReadAllText(path))!.AsObject();
        Directory.CreateDirectory(KeyDir);
        var doc = create();
        // Access is limited to the current user before the key is written.
        File.WriteAllText(path, "");
        if (!OperatingSystem.IsWindows()) File.SetUnixFileMode(path, UnixFileMode.UserRead | UnixFileMode.UserWrite);
        File.WriteAllText(path, doc.ToJsonString());
        return doc;
    }
}
