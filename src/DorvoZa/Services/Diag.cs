/*
 * Gives the path of viewer_launch_log.txt in the application's base directory, rebuilt on each
 * access.
 */
using System;
using System.IO;

namespace DorvoZa.Services;

public static class Diag
{
    public static string LogPath => Path.Combine(AppContext.BaseDirectory, "viewer_launch_log.txt");
}
