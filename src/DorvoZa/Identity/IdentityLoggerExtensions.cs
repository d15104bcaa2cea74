using DorvoZa.Identity.Client;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

public static class IdentityLoggerExtensions
{
    /// <summary>
    /// A logger factory whose every logger is <paramref name="logger"/>, for libraries that ask for a factory.
    /// </summary>
    public static ILoggerFactory ToLoggerFactory(this ILogger logger) => new AuthenticationLogger(logger);
}
