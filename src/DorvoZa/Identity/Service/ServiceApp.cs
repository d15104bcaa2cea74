using System.Net;
using Microsoft.AspNetCore.Server.Kestrel.Core;

namespace DorvoZa.Identity.Service;

/// <summary>
/// ServiceApp provides the main application functionality for the OAuth 2.1 authentication service
/// </summary>
internal partial class ServiceApp
{

  #region [Interface]

  /// <summary>
  /// Boot and configure the OAuth 2.1 authentication service
  /// </summary>
  public async Task BootAsync(string[] args)
  {
    var builder = WebApplication.CreateBuilder(new WebApplicationOptions
    {
      Args = args,
      ContentRootPath = AppContext.BaseDirectory,
    });

    // Configure Kestrel to listen on specific endpoint
    builder.WebHost.ConfigureKestrel(options =>
    {
      var uri = new Uri(_configOptions.BaseUrl);

      // Only the port of BaseUrl is used; its host is ignored and the listener binds all IPv4
      // interfaces.
      options.Listen(IPAddress.Any, uri.Port, listenOptions =>
      {
        listenOptions.Protocols = HttpProtocols.Http1;
      });
    });

    // The rule is registered before Build, because the service collection cannot change
    // afterwards.
    var titaniumRule = new HttpsRule(_configOptions.BaseUrl);
    builder.Services.AddSingleton<HttpsRule>(titaniumRule);

    v3.Duende.Common.DependencyInjection.RunApplicationExtensions
      .ConfigureService(builder);

    v3.Duende.Server.SDK.DependencyInjection.RunApplicationExtensions
      .ConfigureService(builder);

    var app = builder.Build();

    _logger.ApplicationInitialized();

    await app.StartAsync();
    // StartAsync returns once listening; this endless delay keeps BootAsync from completing so the
    // host stays up.
    await Task.Delay(Timeout.Infinite).ConfigureAwait(false);
  }

  #endregion
}
