/*
 * Console entry point that takes an appcast URL from the first argument or a built-in default,
 * parses the arguments with ArgumentsParser, and builds a NetSparkleUpdater instance with strict
 * Ed25519 checking and a gray console logger. Exceptions are printed in red, and Main returns 0 on
 * every path.
 */
using System;
using System.IO.Compression;
using System.Threading.Tasks;
using NetSparkleUpdater;
using NetSparkleUpdater.Configurations;
using NetSparkleUpdater.Enums;
using NetSparkleUpdater.Interfaces;
using NetSparkleUpdater.SignatureVerifiers;
using SysCrypto = System.Security.Cryptography;

#nullable enable

// Минимальный цветной логгер, который будет прокинут в NetSparkleUpdater
class ConsoleLogger : ILogger
{
    public void PrintMessage(string message, params object[] args) => WriteColored(string.Format(message, args), ConsoleColor.Gray);

    private static void WriteColored(string text, ConsoleColor color)
    {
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
            // A non-blank first argument serves as the feed URL and is also passed, with the rest,
            // to the parser.
            string appcast = args.Length > 0 && !string.IsNullOrWhiteSpace(args[0])
                ? args[0]
                : "https://updates.example/releases/latest/download/appcast.xml";

            var parsedArgs = ArgumentsParser.ParseArguments(args);
            var hasCommands = parsedArgs.HasCommands;

            // Конфигурация обновлений
            SparkleUpdater updater = new(appcast, new Ed25519Checker(SecurityMode.Strict)) { LogWriter = new ConsoleLogger() };
        }
        catch (Exception ex)
        {
            // ResetColor restores the console's default color, not a previously saved one.
            Console.ForegroundColor = ConsoleColor.Red;
            Console.WriteLine($"Update failed: {ex}");
            Console.ResetColor();
        }

        return await Task.FromResult(0) == 0 ? 0 : 0;
    }
}
