using DorvoZa.Identity.Database.Entities;
using Microsoft.EntityFrameworkCore;
using TunerEntity = DorvoZa.Identity.Database.Entities.DorvoZa;

namespace DorvoZa.Identity.Database;

/// <summary>The game-addon server's database (SQLite file, ConnectionStrings:GameAddon).</summary>
public class GameAddonDbContext(DbContextOptions<GameAddonDbContext> options) : DbContext(options)
{
    public DbSet<DataUser> Users => Set<DataUser>();
    public DbSet<DataConnection> Connections => Set<DataConnection>();
    public DbSet<LoginHistoryDataUser> LoginHistory => Set<LoginHistoryDataUser>();
    public DbSet<DataBlizzardPlayerId> BlizzardPlayerIds => Set<DataBlizzardPlayerId>();
    public DbSet<DataRefreshToken> RefreshTokens => Set<DataRefreshToken>();
    public DbSet<DataLicense> Licenses => Set<DataLicense>();
    public DbSet<TunerEntity> Tuners => Set<TunerEntity>();
    public DbSet<DataProviderRequest> ProviderRequests => Set<DataProviderRequest>();

    protected override void OnModelCreating(ModelBuilder b)
    {
        b.Entity<DataRefreshToken>().HasKey(x => x.TokenHash);
        b.Entity<DataProviderRequest>().HasKey(x => x.Email);
        b.Entity<DataConnection>().HasIndex(x => new { x.Source, x.ExternalId }).IsUnique();
        b.Entity<TunerEntity>().ToTable("Tuners");
        // SQLite cannot compare DateTimeOffset values; store them as binary ticks.
        foreach (var p in b.Model.GetEntityTypes().SelectMany(t => t.GetProperties()))
        {
            if (p.ClrType == typeof(DateTimeOffset) || p.ClrType == typeof(DateTimeOffset?))
                p.SetValueConverter(new Microsoft.EntityFrameworkCore.Storage.ValueConversion.DateTimeOffsetToBinaryConverter());
        }
    }
}
