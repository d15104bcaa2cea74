/*
 * Starts and closes external processes for the NetSparkle updater through the
 * ISparkleProcessLauncher interface. Launches are throttled by a timestamp shared under a lock, so
 * an attempt within fifteen seconds of an accepted one is refused. Both start methods cut the
 * argument string at AllowUnsafeFlag and append " /qb" before starting the command through the
 * shell. CloseApplication asks a process to close its main window and reports whether it has
 * exited.
 */
using System.Diagnostics;
using Serilog;
using NetSparkle;
using NetSparkle.Enums;
using NetSparkle.Interfaces;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.IdentityModel.Tokens;
using DorvoZa.Identity.Helpers.UnitHelpers;
using System.IO.Pipes;
using System.Net.NetworkInformation;
using System.Reflection.Emit;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Security.Authentication;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.AspNetCore.Hosting;
using DorvoZa.Identity.Helpers.FilterHelpers.BaseFilters;
using DorvoZa.Identity.Helpers.FilterHelpers.Filters;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Security.Authentication.ExtendedProtection;

namespace DorvoZa.Identity;

public partial class AccountService
{
    private sealed class SparkleProcessLauncher : ISparkleProcessLauncher
    {
        private readonly object _launchLock = new();
        /// <summary>
        /// Guarded by _launchLock so two callers cannot both pass the cooldown check; null means no
        /// launch has been accepted yet.
        /// </summary>
        private DateTimeOffset? _lastLaunchedAtUtc;
        private TimeSpan _launchCooldown = TimeSpan.FromSeconds(15);

        // NetSparkle calls this before TryStartCommand, so this is the single
        // choke point where we both serialize concurrent launch attempts and
        // drop the duplicate wave fired by the periodioc check timer.
        public async Task<bool> BeginLaunchAsync(string windowTitle)
        {
            // Yielding first makes the caller get back an incomplete task before the clock is
            // read.
            await Task.Yield();
            var now = DateTimeOffset.UtcNow;
            lock (_launchLock)
            {
                // A refused attempt does not move the timestamp, so the window runs from the last
                // accepted launch. For example: accepted at 0 s, refused at 10 s, accepted again
                // at 15 s, because 15 < 15 is false.
                if (_lastLaunchedAtUtc is { } last && now - last < _launchCooldown)
                {
                    return false;
                }
                _lastLaunchedAtUtc = now;
            }
            return true;
        }

        public bool TryStartCommand(string command, string arguments)
        {
            try
            {
                // Everything from the first ordinal occurrence of AllowUnsafeFlag onward is
                // dropped, including any arguments after it. " /qb" is then appended in every
                // case, even if it was already present.
                var unsafeFlagIndex = arguments.IndexOf(AllowUnsafeFlag, StringComparison.Ordinal);
                var sanitizedArguments = string.Concat(
                    unsafeFlagIndex >= 0 ? arguments[..unsafeFlagIndex] : arguments,
                    " /qb"
                );
                // Any exception, such as the command not being found, is logged and reported as
                // false instead of being thrown.
                Process.Start(new ProcessStartInfo
                {
                    FileName = command,
                    Arguments = sanitizedArguments,
                    UseShellExecute = true
                });
                return true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "AccountService :: TryStartCommand failed");
                return false;
            }
        }

        public bool StartAndWaitForCommand(string command, string arguments, out int processId, out int processExitCode)
        {
            // Both outputs stay -1 when starting fails or when Process.Start returns no process
            // object.
            processId = -1;
            processExitCode = -1;

            try
            {
                var unsafeFlagIndex = arguments.IndexOf(AllowUnsafeFlag, StringComparison.Ordinal);
                var sanitizedArguments = string.Concat(
                    unsafeFlagIndex >= 0 ? arguments[..unsafeFlagIndex] : arguments,
                    " /qb"
                );
                var process = Process.Start(new ProcessStartInfo
                {
                    FileName = command,
                    Arguments = sanitizedArguments,
                    UseShellExecute = true
                });

                if (process is null)
                {
                    return false;
                }

                processId = process.Id;
                // Blocks the calling thread with no timeout until the started process ends.
                process.WaitForExit();
                processExitCode = process.ExitCode;
                return true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "AccountService :: StartAndWaitForCommand failed");
                return false;
            }
        }

        public bool CloseApplication(int processId)
        {
            try
            {
                // A non-positive id means there is nothing to close and counts as success.
                if (processId <= 0)
                {
                    return true;
                }

                using var process = Process.GetProcessById(processId);
                process.CloseMainWindow();

                // The process gets five seconds after the close request and is never killed, so a
                // process that ignores the request gives false.
                return process.WaitForExit(TimeSpan.FromSeconds(5))
                    || process.HasExited;
            }
            catch (ArgumentException)
            {
                // GetProcessById throws ArgumentException when no process has that id, and an
                // already exited process surfaces as InvalidOperationException; both count as
                // closed.
                return true;
            }
            catch (InvalidOperationException)
            {
                return true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "AccountService :: CloseApplication failed");
                return false;
            }
        }
    }
}
