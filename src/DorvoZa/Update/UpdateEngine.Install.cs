using System.Runtime.Versioning;
using Microsoft.Win32.SafeHandles;

namespace DorvoZa.Update;

internal sealed partial class UpdateEngine
{
    private readonly Dictionary<string, bool> jobs = new(StringComparer.Ordinal);

    internal void StopPrivateJob(string jobId)
    {
        lock (jobs) jobs.Remove(jobId);
        handoff = null;
    }

    /// <summary>
    /// Windows only: copies the held package out of its job, starts it as the installer (the handoff)
    /// and marks the job retained.
    /// </summary>
    internal async Task InstallAsync(string jobId, PackageParts parts, bool allowUnsigned, string installedImage, Action retain, long requiredFree, CancellationToken cancel)
    {
        cancel.ThrowIfCancellationRequested();
        if (!OperatingSystem.IsWindows()) throw new PlatformNotSupportedException("Updates are installed on Windows only");
        if (!allowUnsigned && parts.ReleaseHandoff?.Native.DownloadSignature is null) throw new InvalidDataException("No signed release is available");
        if (new DriveInfo(Path.GetPathRoot(installedImage)!).AvailableFreeSpace < requiredFree) throw new IOException("Not enough free space for the update");
        string installer = Path.Combine(Path.GetTempPath(), jobId + ".exe");
        await using (FileStream subject = new(new SafeFileHandle(parts.SubjectHandle!.DangerousGetHandle(), false), FileAccess.Read))
        await using (FileStream copy = new(installer, FileMode.Create, FileAccess.Write, FileShare.None))
            await subject.CopyToAsync(copy, cancel).ConfigureAwait(false);
        handoff = path => { InstallUpdate(path); return Task.CompletedTask; };
        await handoff(installer).ConfigureAwait(false);
        retain();
        lock (jobs) jobs[jobId] = true;
    }

    /// <summary>
    /// True once for a job whose install was handed off.
    /// </summary>
    internal bool CommitRetention(string jobId)
    {
        lock (jobs) return jobs.Remove(jobId, out bool retained) && retained;
    }
}
