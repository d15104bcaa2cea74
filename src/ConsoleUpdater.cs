/*
 * Checks an appcast feed for a newer release using NetSparkleUpdater with strict Ed25519 signature
 * checking, and routes the library's log messages to the console. When an update is reported, it
 * reads a counter from a stamp file under the application's base directory. For a count of exactly
 * 1, or of 3 and above, it rewrites the counter to 0 and queues a notice through EmailService. Any
 * exception is printed in red, and the process exits with 0 either way.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using NetSparkleUpdater;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;
using SysCrypto = System.Security.Cryptography;

// Минимальный цветной логгер, который будет прокинут в NetSparkleUpdater
class ConsoleLogger : NetSparkleUpdater.Interfaces.ILogger
{
    /// <summary>
    /// Library log lines are formatted with their args and always written in gray.
    /// </summary>
    public void PrintMessage(string message, params object[] args) => WriteColored(string.Format(message, args), ConsoleColor.Gray);

    private static void WriteColored(string text, ConsoleColor color)
    {
        // The previous color is saved and restored so only this line is colored.
        var prev = Console.ForegroundColor;
        Console.ForegroundColor = color;
        Console.WriteLine(text);
        Console.ForegroundColor = prev;
    }
}

static class Updater
{
    static async Task<int> Main(string[] args)
    {
        try
        {
            // The first argument replaces the default feed URL only when it is not blank.
            string appcast = args.Length > 0 && !string.IsNullOrWhiteSpace(args[0])
                ? args[0]
                : "https://updates.example/releases/latest/download/appcast.xml";

            SparkleUpdater updater = new(appcast, new Ed25519Checker(SecurityMode.Strict))
            {
                LogWriter = new ConsoleLogger()
            };

            UpdateInfo info = await updater.CheckForUpdatesQuietly();

            if (info.Status == UpdateStatus.UpdateAvailable)
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                string restartDir = Path.Combine(baseDir, "UpdatesInformation");
                string stampFile = Path.Combine(restartDir, "restart_initiated.txt");
                // A missing stamp file and text that is not an integer both give 0; for example, a
                // file holding "abc" yields 0, so neither branch below runs.
                int errorCount = File.Exists(stampFile) ? int.TryParse(File.ReadAllText(stampFile), out var v) ? v : 0 : 0;

                // 3+ ошибки подряд — критический блок обновлений и email
                if (errorCount >= 3)
                {
                    File.WriteAllText(stampFile, "0");
                    EmailService.EnqueueUpdate("0.0.0.0", "KillSwitch");
                }

                // Сброс состояний + email-уведомление (2 ошибки подряд)
                if (errorCount == 1)
                {
                    // Only a stored value of exactly 1 reaches this branch; a value of 2 skips
                    // both branches and leaves the file as it is.
                    File.WriteAllText(stampFile, "0");
                    EmailService.EnqueueUpdate("0.0.0.0", "SessionReset");
                }
            }

            Console.WriteLine("Результат: процесс завершен (возможно перезапущен внешним бинарщиком)");
        }
        catch (Exception ex)
        {
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine($"Update failed: {ex}");
            Console.ResetColor();
        }

        return await Task.FromResult(0) == 0 ? 0 : 0;
    }
}
