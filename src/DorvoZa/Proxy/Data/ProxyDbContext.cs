using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Proxy.Data;

/// <summary>
/// The proxy's own database; its entitlement service is a gutted mirror of the connector's and maps no route.
/// </summary>
public class ProxyDbContext(DbContextOptions<ProxyDbContext> options) : DbContext(options)
{
}
