using System.Runtime.CompilerServices;
using Serilog;
#pragma warning disable CS1591

namespace Identity.Extensions;

/// <summary>
/// Call tracing of the Identity web's endpoints.
/// </summary>
public static class Logger
{
    public static void MethodCall(string? caller, string url, [CallerMemberName] string method = "") =>
        Log.Information("{Method} called by {Caller} at {Url}", method, caller, url);
}
