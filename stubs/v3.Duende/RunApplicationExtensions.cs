// Stand-in for the "v3.Duende" service SDK (Common and Server.SDK configure hooks) that ServiceApp.BootAsync
// calls. The SDK itself is not available; these hooks register only what the framework offers for it.

namespace v3.Duende.Common.DependencyInjection
{
  public static class RunApplicationExtensions
  {
    /// <summary>Common services: logging, problem details.</summary>
    public static void ConfigureService(WebApplicationBuilder builder)
    {
      builder.Services.AddLogging();
      builder.Services.AddProblemDetails();
    }
  }
}

namespace v3.Duende.Server.SDK.DependencyInjection
{
  public static class RunApplicationExtensions
  {
    /// <summary>Server services: authentication and authorization (no schemes without the SDK).</summary>
    public static void ConfigureService(WebApplicationBuilder builder)
    {
      builder.Services.AddAuthentication();
      builder.Services.AddAuthorization();
    }
  }
}
