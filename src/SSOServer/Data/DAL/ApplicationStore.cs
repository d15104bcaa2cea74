using Microsoft.Extensions.Configuration;

namespace SSOServer.Data.DAL;

/// <summary>
/// The registered applications, read from the configuration section SSOServer:Applications.
/// </summary>
public class ApplicationStore(IConfiguration configuration)
{
    public IReadOnlyList<Application> Applications { get; } =
        configuration.GetSection("SSOServer:Applications").Get<List<Application>>() ?? [];
}
