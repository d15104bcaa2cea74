// Stands in for the NetSparkleUpdater library (not served on NuGet): the interfaces through which an
// app plugs its own signature check, app cast reader and app cast download into SparkleUpdater.
// Written from the calls of the signed update engine (src/DorvoZa/Update).
using NetSparkleUpdater.Enums;

namespace NetSparkleUpdater.Interfaces
{
    /// <summary>Checks signatures of app casts and downloaded update files.</summary>
    public interface ISignatureVerifier
    {
        SecurityMode SecurityMode { get; set; }
        bool HasValidKeyInformation();
        ValidationResult VerifySignature(string? signature, byte[] dataToVerify);
        ValidationResult VerifySignatureOfFile(string? signature, string binaryPath);
        ValidationResult VerifySignatureOfString(string? signature, string? data);
    }

    /// <summary>Turns app cast text into an <see cref="AppCast"/> (and back).</summary>
    public interface IAppCastGenerator
    {
        AppCast DeserializeAppCast(string appCastString);
        Task<AppCast> DeserializeAppCastAsync(string appCastString);
        AppCast DeserializeAppCastFromFile(string filePath);
        Task<AppCast> DeserializeAppCastFromFileAsync(string filePath);
        string SerializeAppCast(AppCast appCast);
        Task<string> SerializeAppCastAsync(AppCast appCast);
        void SerializeAppCastToFile(AppCast appCast, string outputPath);
        Task SerializeAppCastToFileAsync(AppCast appCast, string outputPath);
    }

    /// <summary>Fetches the app cast text from its address.</summary>
    public interface IAppCastDataDownloader
    {
        Task<string> DownloadAndGetAppCastDataAsync(string url);
    }
}

namespace NetSparkleUpdater.Interfaces
{
    /// <summary>Adds an app's own credentials to the requests of the updater.</summary>
    public interface IAuthProvider
    {
        void AddCredentialsToRequest(HttpClient client);
        /// <summary>Asks the user to sign in; false when no sign-in is offered.</summary>
        bool GetLogInCredentialsFromUser(HttpClient client);
    }

    /// <summary>Where the updater writes its log lines (<see cref="SparkleUpdater.LogWriter"/>).</summary>
    public interface ILogger
    {
        void PrintMessage(string message, params object[] args);
    }

    /// <summary>An extra check of a downloaded package before an upgrade batch is made from it.</summary>
    public interface IUpdateValidator
    {
        bool IsValid(AppCastItem? item, string packagePath);
    }

    /// <summary>The updater's own windows; this stand-in has none and makes only the update checker.</summary>
    public interface IUIFactory
    {
        IUpdateChecker CreateUpdateChecker();
    }

    /// <summary>Decides whether a found update is offered to the user.</summary>
    public interface IUpdateChecker
    {
        Task<bool> IsUpdateAvailable(bool isUserRequested, Enums.UpdateStatus status, string? skippedVersion, bool reinstallCurrentVersion);
    }
}
