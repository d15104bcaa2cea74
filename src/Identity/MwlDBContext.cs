using Microsoft.EntityFrameworkCore;
#pragma warning disable CS1591

namespace Identity;

/// <summary>
/// Clients, accounts, password-change tokens and token reservations of the Identity web (ConnectionStrings:Mwl).
/// </summary>
public class MwlDBContext(DbContextOptions<MwlDBContext> options) : DbContext(options)
{
    public DbSet<MwlClient> Clients => Set<MwlClient>();
    public DbSet<MwlUser> Users => Set<MwlUser>();
    public DbSet<MwlChangeToken> ChangeTokens => Set<MwlChangeToken>();
    public DbSet<MwlReservation> Reservations => Set<MwlReservation>();

    protected override void OnModelCreating(ModelBuilder modelBuilder) =>
        modelBuilder.Entity<MwlClient>().Navigation(c => c.Scopes).AutoInclude();
}

public class MwlClient
{
    public string Id { get; set; } = null!;
    public string? Name { get; set; }
    public string? Secret { get; set; }
    public string? Uri { get; set; }
    public List<MwlScope> Scopes { get; set; } = [];
}

public class MwlScope
{
    public int Id { get; set; }
    public string Name { get; set; } = null!;
}

public class MwlUser
{
    public int Id { get; set; }
    public string Login { get; set; } = null!;
    public string? Name { get; set; }
    public string? PasswordHash { get; set; }
}

public class MwlChangeToken
{
    [System.ComponentModel.DataAnnotations.Key]
    public string Token { get; set; } = null!;
    public int UserId { get; set; }
    public string ReturnUrl { get; set; } = null!;
    public DateTimeOffset Expires { get; set; }
}

public class MwlReservation
{
    public int Id { get; set; }
    public int UserId { get; set; }
}
