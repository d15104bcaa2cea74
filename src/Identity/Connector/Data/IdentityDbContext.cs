using Microsoft.EntityFrameworkCore;

namespace Identity.Connector.Data;

/// <summary>
/// The connector's users (ConnectionStrings:Entitlements): the internal id and the id the vendor's identity
/// provider gives them (the access token's subject).
/// </summary>
public class IdentityDbContext(DbContextOptions<IdentityDbContext> options) : DbContext(options)
{
    public DbSet<User> Users => Set<User>();
}

public class User
{
    public string Id { get; set; } = null!;
    public string? VendorUserId { get; set; }
}
