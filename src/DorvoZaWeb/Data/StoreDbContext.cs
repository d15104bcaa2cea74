using Microsoft.EntityFrameworkCore;
using DorvoZaWeb.Models;

namespace DorvoZaWeb.Data;

public class StoreDbContext : DbContext
{
    public StoreDbContext(DbContextOptions<StoreDbContext> options) : base(options) { }

    public DbSet<Product> Products => Set<Product>();
    public DbSet<Order> Orders => Set<Order>();
    public DbSet<Return> Returns => Set<Return>();
    public DbSet<Customer> Customers => Set<Customer>();
}

public class UserDbContext : DbContext
{
    public UserDbContext(DbContextOptions<UserDbContext> options) : base(options) { }

    public DbSet<User> Users => Set<User>();
}
