using System.Text.Json;
using DorvoZa.App.Services.Identity;
using DorvoZa.Identity.Config;

namespace DorvoZa.Identity
{
    public interface ILicenseStore
    {
        void Save(AuthSession session);
        AuthSession? Load();
    }

    /// <summary>
    /// Keeps the session as JSON in one file in the DorvoZa data folder.
    /// </summary>
    public class FileLicenseStore : ILicenseStore
    {
        public static string LicenseFilePath => Path.Combine(ConfigManager.DataDirectory, "license.session");

        public void Save(AuthSession session)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(LicenseFilePath)!);
            File.WriteAllText(LicenseFilePath, JsonSerializer.Serialize(session));
        }

        /// <summary>
        /// Null when there is no file or it does not hold a session.
        /// </summary>
        public AuthSession? Load()
        {
            if (!File.Exists(LicenseFilePath))
                return null;

            try
            {
                return JsonSerializer.Deserialize<AuthSession>(File.ReadAllText(LicenseFilePath));
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
