/*
 * Settings class bound from configuration; every property defaults to an empty string, so a
 * missing key gives empty text, not null.
 */
using DorvoZa.Identity.Configs;

namespace DorvoZa.Identity.Options
{
    public class AppSettings
    {
        public string MySqlConnection { get; set; } = string.Empty;
        public string FtpServerAddress { get; set; } = string.Empty;
        public string FtpUserName { get; set; } = string.Empty;
        public string FtpPassword { get; set; } = string.Empty;
        public string AutoUpdateUploadPath { get; set; } = string.Empty;
        public string EncryptionKey { get; set; } = string.Empty;
    }
}
