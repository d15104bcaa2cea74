/*
 * EF Core context that exposes the user table the profile service queries by numeric id.
 */
using DorvoZa.Shared.Data.Entities;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity.Context;

public class AppDbContext : DbContext
{
    public AppDbContext(DbContextOptions<AppDbContext> options) : base(options)
    {
    }

    public DbSet<DorvoZaUser> Users => Set<DorvoZaUser>();
}
