using System.Diagnostics;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32.SafeHandles;

namespace DorvoZa.Update;

/// <summary>
/// Who holds an update directory: its owner (the account SID on Windows; elsewhere the account that
/// made it, with access for that account only). Two custodies are equal when their owners are.
/// </summary>
internal sealed class UpdateDirectoryCustody : IEquatable<UpdateDirectoryCustody>
{
    internal string Owner { get; }

    internal UpdateDirectoryCustody(string path, bool create)
    {
        if (create)
        {
            if (OperatingSystem.IsWindows()) Directory.CreateDirectory(path);
            else Directory.CreateDirectory(path, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        }
        else if (!Directory.Exists(path))
            throw new DirectoryNotFoundException("Update directory is missing");
        Owner = OperatingSystem.IsWindows()
            ? new DirectoryInfo(path).GetAccessControl().GetOwner(typeof(SecurityIdentifier))!.Value
            : Environment.UserName;
    }

    /// <summary>
    /// Windows: the DACL is protected from inheritance. Elsewhere: no group or other access bits.
    /// </summary>
    internal static bool PreservesExplicitDacl(string path) =>
        OperatingSystem.IsWindows()
            ? new DirectoryInfo(path).GetAccessControl().AreAccessRulesProtected
            : (File.GetUnixFileMode(path) & (UnixFileMode.GroupRead | UnixFileMode.GroupWrite | UnixFileMode.GroupExecute |
                UnixFileMode.OtherRead | UnixFileMode.OtherWrite | UnixFileMode.OtherExecute)) == 0;

    public bool Equals(UpdateDirectoryCustody? other) => other is not null && string.Equals(Owner, other.Owner, StringComparison.Ordinal);

    public override bool Equals(object? obj) => Equals(obj as UpdateDirectoryCustody);

    public override int GetHashCode() => StringComparer.Ordinal.GetHashCode(Owner);
}

/// <summary>
/// The private update root: held open through an owner file no other process may open, so one worker
/// at a time uses it.
/// </summary>
internal sealed class PrivateDownloadRoot : IDisposable
{
    private readonly FileStream owner;
    internal UpdateDirectoryCustody Custody { get; }
    internal object ExecutionLock { get; } = new();

    internal PrivateDownloadRoot(string root, bool create)
    {
        Custody = new UpdateDirectoryCustody(root, create);
        owner = new FileStream(Path.Combine(root, ".owner"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
    }

    public void Dispose() => owner.Dispose();
}

internal static class UpdateFileCustody
{
    /// <summary>
    /// Opens a file for reading; one longer than maximum bytes is refused.
    /// </summary>
    internal static FileStream Read(string path, long maximum)
    {
        FileStream stream = new(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        if (stream.Length > maximum)
        {
            stream.Dispose();
            throw new InvalidDataException("File exceeds its limit");
        }
        return stream;
    }

    internal static void DropPartial(string path) => File.Delete(path);
}

internal static class UpdateScratch
{
    internal const string Prefix = "scratch-";

    /// <summary>
    /// Deletes the scratch directories directly under root; the rest of root stays.
    /// </summary>
    internal static void DeleteDirectChildren(string root)
    {
        if (!Directory.Exists(root)) return;
        foreach (string directory in Directory.EnumerateDirectories(root, Prefix + "*"))
            DeleteScratch(directory);
    }

    internal static void DeleteScratch(string directory) => Directory.Delete(directory, true);

    internal static void ExternalNotice(string? path, string message)
    {
        if (path is null || !Path.IsPathFullyQualified(path))
            throw new InvalidDataException(message);
    }

    internal static bool OpenedDirectory(string directory) => Directory.Exists(directory);

    internal static bool ProcessAlive(SafeFileHandle handle) => !handle.IsInvalid && !handle.IsClosed;

    /// <summary>
    /// The path must lie inside parent.
    /// </summary>
    internal static void VerifyDirectChild(string parent, string path, string message)
    {
        string inside = Path.GetFullPath(parent).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        if (!Path.GetFullPath(path).StartsWith(inside, StringComparison.Ordinal))
            throw new InvalidDataException(message);
    }
}

/// <summary>
/// Windows-only facts the updater relies on; elsewhere each throws PlatformNotSupportedException.
/// </summary>
internal static class NativeUpdateOs
{
    internal static uint SupportedBuild() =>
        OperatingSystem.IsWindows() ? (uint)Environment.OSVersion.Version.Build : throw new PlatformNotSupportedException("Updates are installed on Windows only");

    /// <summary>
    /// The installed image is the running program's file inside the given directory.
    /// </summary>
    internal static string VerifiedInstallationPath(string directory)
    {
        if (!OperatingSystem.IsWindows())
            throw new PlatformNotSupportedException("Updates are installed on Windows only");
        string? image = Environment.ProcessPath;
        if (image is null || !string.Equals(Path.GetDirectoryName(image), Path.TrimEndingDirectorySeparator(directory), StringComparison.OrdinalIgnoreCase))
            throw new InvalidDataException("invalid installed image path");
        return image;
    }
}

internal static class DownloadSink
{
    internal const string Directory = "payload";
    internal const string StagedBriefcase = "briefcase.bin";
}

internal static class NativePackageCodec
{
    internal const string PolicyRootFile = "policy-root.bin";

    /// <summary>
    /// A job id is 32 lowercase hex characters and its stage directory exists.
    /// </summary>
    internal static bool ValidStagingRoot(string job, string jobId) =>
        jobId.Length == 32 && jobId.All(char.IsAsciiHexDigitLower) && Directory.Exists(Path.Combine(job, jobId, "stage"));

    /// <summary>
    /// The staged payload holds exactly the declared parts and the policy root, as flat files.
    /// </summary>
    internal static bool FlatSetDeclaredExactly(string job, string jobId, UpdateRelease release, IReadOnlyList<string> parts)
    {
        string payload = Path.Combine(job, jobId, "stage", DownloadSink.Directory);
        return !Directory.EnumerateDirectories(payload).Any() &&
            Directory.EnumerateFiles(payload).Select(Path.GetFileName).Order(StringComparer.Ordinal)
                .SequenceEqual(parts.Append(PolicyRootFile).Order(StringComparer.Ordinal), StringComparer.Ordinal);
    }
}

internal sealed class UpdateHistoryException(string message, Exception? inner = null) : Exception(message, inner);

/// <summary>
/// The record of committed updates: one protected line per commit, of this history's kind and key.
/// </summary>
internal sealed class UpdateHistory(string root, string keyId, Func<byte[], byte[]> protect, string kind)
{
    internal bool Commit(out string path, out DateTimeOffset committedAt, out string committedKind, out int bytes)
    {
        path = Path.Combine(root, "history-" + kind);
        committedAt = DateTimeOffset.UtcNow;
        committedKind = kind;
        try
        {
            byte[] record = protect(UpdateTrust.Utf8.GetBytes($"{kind} {keyId} {committedAt.ToUnixTimeSeconds()}"));
            using FileStream stream = new(path, FileMode.Append, FileAccess.Write, FileShare.None);
            stream.Write(BitConverter.GetBytes(record.Length));
            stream.Write(record);
            stream.Flush(true);
            bytes = record.Length;
            return true;
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or PlatformNotSupportedException or System.Security.Cryptography.CryptographicException)
        {
            throw new UpdateHistoryException("Update history could not be committed", ex);
        }
    }
}

/// <summary>
/// Guards against the clock being set back: the latest time seen is kept, and a commit earlier than it
/// fails.
/// </summary>
internal static class UpdateTimeMachine
{
    internal static bool Commit()
    {
        string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DorvoZa", "Updates", "clock");
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        if (File.Exists(path) && long.TryParse(File.ReadAllText(path), out long seen) && seen > now)
            return false;
        Directory.CreateDirectory(Path.GetDirectoryName(path)!);
        File.WriteAllText(path, now.ToString(System.Globalization.CultureInfo.InvariantCulture));
        return true;
    }
}

internal static class CustomerUpdateTransition
{
    /// <summary>
    /// A held, staged package is a finished download; a staged briefcase alone is one still busy.
    /// </summary>
    internal static (byte Result, byte Percent) Completed(string? expected, bool staged, bool held, byte phase) =>
        staged && held ? (ReplyCode.Success, phase) : expected is not null && File.Exists(expected) ? (ReplyCode.Busy, phase) : (ReplyCode.Unavailable, (byte)0);
}

/// <summary>
/// Writes update events to the trace listeners; for an exception only its type, never its message.
/// </summary>
internal static class SecureLog
{
    internal static void Event(string code, string detail) => Trace.WriteLine($"{code}: {detail}", "DorvoZa.Update");

    internal static void Exception(Exception exception, string context) => Trace.WriteLine($"{context}: {exception.GetType().FullName}", "DorvoZa.Update");
}

internal static class PayloadClientUpdates
{
    internal const string SafeNoRelease = "update.no-release";
    internal const string SafeAvailable = "update.available";
}

/// <summary>
/// First byte of a reply to the parent.
/// </summary>
internal static class ReplyCode
{
    internal const byte Success = 0, NoRelease = 1, Unavailable = 2, Integrity = 3, Busy = 4, TimedOut = 5, Activation = 6,
        AdministratorRequired = 7, NoSession = 8;
}
