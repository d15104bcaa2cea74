namespace DorvoZa.Updater.Services
{
    /// <summary>The update server.</summary>
    public static class Rest
    {
        /// <summary>Host (and port) of the update server; the app casts are at https://{it}/updates/{os}/{arch}/appcast.xml.</summary>
        public static string baseUri { get; set; } = Environment.GetEnvironmentVariable("DORVOZA_UPDATER_HOST") ?? "updates.example";
    }
}
