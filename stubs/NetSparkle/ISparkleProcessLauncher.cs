// Stands in for the legacy NetSparkle library (namespace NetSparkle, not served on NuGet): the hook through
// which the updater starts a downloaded installer. Written from AccountService's SparkleProcessLauncher.
namespace NetSparkle.Interfaces
{
    public interface ISparkleProcessLauncher
    {
        /// <summary>Asked before an installer starts; false drops this start.</summary>
        Task<bool> BeginLaunchAsync(string windowTitle);
        bool TryStartCommand(string command, string arguments);
        bool StartAndWaitForCommand(string command, string arguments, out int processId, out int processExitCode);
        bool CloseApplication(int processId);
    }
}
