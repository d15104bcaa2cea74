using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Service;

internal partial class ServiceApp
{
  private readonly ConfigOptions _configOptions;
  private readonly ILogger _logger;

  public ServiceApp(ConfigOptions configOptions, ILogger<ServiceApp> logger)
  {
    _configOptions = configOptions;
    _logger = logger;
  }
}

/// <summary>
/// Settings of the authentication service
/// </summary>
internal sealed class ConfigOptions
{
  /// <summary>Address the service listens on (only its port is used for binding)</summary>
  public string BaseUrl { get; set; } = string.Empty;
}

/// <summary>
/// The HTTPS base address the service is published under
/// </summary>
internal sealed class HttpsRule(string baseUrl)
{
  public string BaseUrl { get; } = baseUrl;
}

internal static partial class ServiceAppLog
{
  [LoggerMessage(Level = LogLevel.Information, Message = "Application initialized")]
  public static partial void ApplicationInitialized(this ILogger logger);
}
