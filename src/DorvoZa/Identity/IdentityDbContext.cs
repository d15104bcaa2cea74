using DorvoZa.Identity.Models;
using DorvoZa.Infrastructure.Entities;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity;

/// <summary>
/// The user database of the server-side user services: accounts, invitation codes, protected roles, the
/// role/capability tables (one table each, rows keyed by Discord name or e-mail) and the ASP.NET Identity
/// accounts of the OAuth interaction login.
/// </summary>
public class IdentityDbContext(DbContextOptions<IdentityDbContext> options) : DbContext(options)
{
    public DbSet<User> Users { get; set; }
    public DbSet<InvitationCode> InvitationCodes { get; set; }
    public DbSet<EnterpriseAdmin> EnterpriseAdmins { get; set; }
    public DbSet<ProtectedUserEntity> ProtectedUsers { get; set; }
    public DbSet<UserRoleEntity> UserRoles { get; set; }
    public DbSet<AdminAttribute> AdminAttributes { get; set; }

    public DbSet<UserRole> AdminRoles => Set<UserRole>(nameof(AdminRoles));
    public DbSet<UserRole> ModeratorRoles => Set<UserRole>(nameof(ModeratorRoles));
    public DbSet<UserRole> FacultyRoles => Set<UserRole>(nameof(FacultyRoles));
    public DbSet<UserRole> StaffRoles => Set<UserRole>(nameof(StaffRoles));
    public DbSet<UserRole> MdRoles => Set<UserRole>(nameof(MdRoles));
    public DbSet<UserRole> SupportRoles => Set<UserRole>(nameof(SupportRoles));
    public DbSet<UserRole> BugcalcRoles => Set<UserRole>(nameof(BugcalcRoles));
    public DbSet<UserRole> UnlimitedRoles => Set<UserRole>(nameof(UnlimitedRoles));
    public DbSet<UserRole> EnterpriseManagerRoles => Set<UserRole>(nameof(EnterpriseManagerRoles));
    public DbSet<UserRole> EnterpriseAdminRoles => Set<UserRole>(nameof(EnterpriseAdminRoles));
    public DbSet<UserRole> EnterpriseUserRoles => Set<UserRole>(nameof(EnterpriseUserRoles));
    public DbSet<UserRole> DashboardManagerRoles => Set<UserRole>(nameof(DashboardManagerRoles));
    public DbSet<UserRole> DashboardUserRoles => Set<UserRole>(nameof(DashboardUserRoles));
    public DbSet<UserRole> UnlimitedCodeUserRoles => Set<UserRole>(nameof(UnlimitedCodeUserRoles));
    public DbSet<UserRole> ManualManagerRoles => Set<UserRole>(nameof(ManualManagerRoles));
    public DbSet<UserRole> ManualUserRoles => Set<UserRole>(nameof(ManualUserRoles));

    protected override void OnModelCreating(ModelBuilder b)
    {
        foreach (var table in GetType().GetProperties().Where(p => p.PropertyType == typeof(DbSet<UserRole>)))
            b.SharedTypeEntity<UserRole>(table.Name).ToTable(table.Name);
        b.Entity<UserRoleEntity>().HasKey(ur => new { ur.UserId, ur.RoleId });

        b.Entity<Server.User>().ToTable("IdentityUsers");
        b.Entity<IdentityUserClaim<string>>().ToTable("IdentityUserClaims");
        b.Entity<IdentityUserLogin<string>>().ToTable("IdentityUserLogins").HasKey(l => new { l.LoginProvider, l.ProviderKey });
        b.Entity<IdentityUserToken<string>>().ToTable("IdentityUserTokens").HasKey(t => new { t.UserId, t.LoginProvider, t.Name });
    }
}
