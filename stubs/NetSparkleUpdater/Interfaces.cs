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
