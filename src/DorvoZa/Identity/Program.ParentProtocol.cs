using System.IO.Compression;
using Duende.IdentityModel.OidcClient;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;

namespace DorvoZa.Identity;

internal static partial class Program
{
    // Frame kinds of the parent handshake and the step-ups, clear of the other commands' kinds
    // (7-13, 20-25, 30-34 and their replies). A step-up's reply is its command plus 100
    // (IdentityChannel.ReadyStepUp).
    internal const ushort ControlReady = 1, CommandReady = 101;
    internal const ushort ControlReply = 2, CommandControl = 102;
    internal const ushort CommandUpdate = 104, CommandFinanceExchange = 5;
    internal const ushort CommandUnlockExecutor = 14, CommandBiometricCompletionExecutor = 15,
        CommandFastConfirmGrant = 16, CommandBiometricConfirmGrant = 17, CommandPassportReceipt = 18;

    /// <summary>How long the child waits for its parent's pipe to accept the connection.</summary>
    internal const int GuiTimeoutMilliseconds = 10_000;

    /// <summary>A failure the child cannot report to its parent is shown on its own error output.</summary>
    internal static void ShowFailure(string message) => Console.Error.WriteLine(message);

    /// <summary>The texts ship in one language: a text is returned as it is.</summary>
    internal static string Localize(string text) => text;

    /// <summary>Whether a checkpoint's operation may be confirmed without the user.</summary>
    internal static bool NonInteractiveOperation(byte[] nonce, string operation, string target, DateTimeOffset expiresAt) =>
        throw new NotSupportedException("The broker parent's non-interactive operations are not part of this project.");
}
