using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Identity.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity.Data;

/// <summary>The membership database (ASP.NET Identity tables plus refresh tokens) on PostgreSQL.</summary>
public class DorvoZaIdentityDbContext(DbContextOptions<DorvoZaIdentityDbContext> options) : IdentityDbContext<ApplicationUser>(options)
{
    public DbSet<RefreshToken> RefreshTokens { get; set; }

    protected override void OnModelCreating(ModelBuilder builder)
    {
        base.OnModelCreating(builder);
        builder.Entity<ApplicationUser>().HasMany(u => u.Roles).WithOne().HasForeignKey(ur => ur.UserId);
    }
}

/// <summary>A member; MembershipExpiry is stored as "yyyy-MM-dd".</summary>
public class ApplicationUser : IdentityUser
{
    public string? FirstName { get; set; }
    public string? PersonalEmail { get; set; }
    public string? BrugerIde { get; set; }
    public string? MembershipExpiry { get; set; }
    public string? RevolutSetupId { get; set; }
    public string? LatestInvoiceId { get; set; }
    public string Balance { get; set; } = "";
    public ICollection<IdentityUserRole<string>> Roles { get; set; } = new List<IdentityUserRole<string>>();
}

/// <summary>A refresh token; UserId holds the user's name.</summary>
public class RefreshToken
{
    public int Id { get; set; }
    public string Token { get; set; } = "";
    public DateTime Expires { get; set; }
    public string UserId { get; set; } = "";
}

/// <summary>The database kind a <see cref="Services.AuthFeatures.SecurityTokenProvider"/> works against.</summary>
public enum DbType
{
    Postgres,
}
