namespace DorvoZa.Identity.Services.BacTuner
{
    /// <summary>Settings of the in-place updater.</summary>
    public class BacTunerUpdaterConfig
    {
        /// <summary>The JSON feed ({"version", "downloadUrl"}); the signature is at the download URL + ".sig".</summary>
        public string UpdateFeedUrl { get; set; } = "";

        /// <summary>The DSA public key (PEM) the release ZIP is signed with.</summary>
        public string PublicKey { get; set; } = "";

        /// <summary>The name of the app's single-instance mutex.</summary>
        public string MutexName { get; set; } = "";
    }
}
