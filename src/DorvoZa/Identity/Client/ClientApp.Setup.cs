using Duende.IdentityModel.OidcClient;
using DorvoZa.Identity.Client.Credentials;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity.Client;

internal partial class ClientApp
{
  private readonly ILogger _logger;
  private readonly ICredentialService _credentialService;
  private readonly OidcClient _oidcClient;

  public ClientApp(ILogger<ClientApp> logger, ICredentialService credentialService, OidcClient oidcClient)
  {
    _logger = logger;
    _credentialService = credentialService;
    _oidcClient = oidcClient;
  }
}

internal static partial class ClientAppLog
{
  [LoggerMessage(Level = LogLevel.Information, Message = "Authentication started")]
  public static partial void AuthenticationStarted(this ILogger logger);

  [LoggerMessage(Level = LogLevel.Information, Message = "Authentication dialog opened")]
  public static partial void AuthenticationDialogOpened(this ILogger logger);

  [LoggerMessage(Level = LogLevel.Information, Message = "Authentication result received")]
  public static partial void AuthenticationResultReceived(this ILogger logger);

  [LoggerMessage(Level = LogLevel.Error, Message = "Authentication error: {Error} {ErrorDescription}")]
  public static partial void AuthenticationError(this ILogger logger, string error, string? errorDescription);

  [LoggerMessage(Level = LogLevel.Information, Message = "Authentication successful: {UserName}")]
  public static partial void AuthenticationSuccessful(this ILogger logger, string userName);

  [LoggerMessage(Level = LogLevel.Information, Message = "Authentication details: {Details}")]
  public static partial void AuthenticationDetails(this ILogger logger, object details);

  [LoggerMessage(Level = LogLevel.Error, Message = "Network error: {Message}")]
  public static partial void NetworkError(this ILogger logger, string message);

  [LoggerMessage(Level = LogLevel.Warning, Message = "Authentication canceled: {Message}")]
  public static partial void AuthenticationCanceled(this ILogger logger, string message);

  [LoggerMessage(Level = LogLevel.Error, Message = "Unexpected error: {Message}")]
  public static partial void UnexpectedError(this ILogger logger, Exception exception, string message);

  [LoggerMessage(Level = LogLevel.Information, Message = "Application exiting")]
  public static partial void ApplicationExiting(this ILogger logger);
}
