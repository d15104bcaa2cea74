using System.Diagnostics;

namespace DorvoZa.Identity;

/// <summary>Product telemetry: named events with their properties, written to the trace listeners.</summary>
public static class FoundationTelemetry
{
    public static void Track(string name, params (string Key, object? Value)[] properties)
    {
        Trace.TraceInformation("{0} {1}", name, string.Join(" ", properties.Select(p => $"{p.Key}={p.Value}")));
    }
}
