using System.Text.Json;

/// <summary>
/// The console updater's (ConsoleUpdater.cs) mail queue: each message is one JSON line in
/// UpdatesInformation/email_queue.jsonl beside the program, for the mail sender to send.
/// </summary>
static class EmailService
{
    private static readonly object Gate = new();

    public static string QueuePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpdatesInformation", "email_queue.jsonl");

    /// <summary>Queues the update notice for <paramref name="version"/> with its <paramref name="reason"/>.</summary>
    public static void EnqueueUpdate(string version, string reason)
    {
        var line = JsonSerializer.Serialize(new { version, reason, queuedAt = DateTime.UtcNow });
        lock (Gate)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(QueuePath)!);
            File.AppendAllText(QueuePath, line + Environment.NewLine);
        }
    }
}
