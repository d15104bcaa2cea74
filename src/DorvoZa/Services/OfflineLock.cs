/*
 * Gives the path of offline_lock.cfg in the application's base directory, rebuilt on each access.
 */
using System.IO;

namespace DorvoZa.Services;

public static class OfflineLock
{
    public static string Path => System.IO.Path.Combine(AppContext.BaseDirectory, "offline_lock.cfg");
}
