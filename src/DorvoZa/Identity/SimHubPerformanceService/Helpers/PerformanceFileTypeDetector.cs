namespace DorvoZa.Identity.SimHubPerformanceService.Helpers;

/// <summary>Detects the type of a performance file; <c>PerformanceCacheService</c> only holds it so far.</summary>
public class PerformanceFileTypeDetector
{
}
