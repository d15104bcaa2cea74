using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

/// <summary>
/// The identity classes' logger: writes through the host's ILogger of the owning class.
/// </summary>
public sealed class IdentityLogger<T>
{
    private readonly ILogger<T> _logger;

    public IdentityLogger(ILogger<T> logger) => _logger = logger;

    public void Log(LogLevel level, Exception? exception, EventId eventId, string message) =>
        _logger.Log(level, eventId, exception, "{Message}", message);
}
