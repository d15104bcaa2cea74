using System.Security.Claims;
using DorvoZa.Identity.Implementation;
using DorvoZa.Identity.Storage.SQLite;
using DorvoZa.Shared.Data.Entities;
using Duende.IdentityServer.EntityFramework.Options;
using Duende.IdentityServer.Models;
using Duende.IdentityServer.Stores;
using Duende.IdentityServer.Validation;
using Microsoft.EntityFrameworkCore;
using UsersDb = DorvoZa.Identity.Context.AppDbContext;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The OAuth server pieces through their own calls: the password validator and profile service over the user
/// database on PostgreSQL (DORVOZA_TEST_POSTGRES, default 127.0.0.1:5433, user ems; tests/start-postgres.sh starts
/// one), and the grant store over its SQLite context.
/// </summary>
public sealed class OAuthServerPiecesTests : IDisposable
{
    readonly UsersDb _users;
    readonly string _sqlite = Path.Combine(Path.GetTempPath(), $"dorvoza-grants-{Guid.NewGuid():N}.db");

    public OAuthServerPiecesTests()
    {
        var server = Environment.GetEnvironmentVariable("DORVOZA_TEST_POSTGRES") ?? "Host=127.0.0.1;Port=5433;Username=ems;Password=ems";
        _users = new UsersDb(new DbContextOptionsBuilder<UsersDb>().UseNpgsql($"{server};Database=dorvoza_oauth_{Guid.NewGuid():N}").Options);
        _users.Database.EnsureCreated();
        _users.Users.Add(new DorvoZaUser { Username = "alice", Password = "s3cret!".Sha512(), Email = "alice@mail.example", Name = "Alice A" });
        _users.SaveChanges();
    }

    public void Dispose()
    {
        _users.Database.EnsureDeleted();
        _users.Dispose();
        File.Delete(_sqlite);
    }

    AppDbContext Grants()
    {
        var db = new AppDbContext(new DbContextOptionsBuilder<AppDbContext>().UseSqlite($"Data Source={_sqlite};Pooling=false").Options,
            Microsoft.Extensions.Options.Options.Create(new OperationalStoreOptions()), Microsoft.Extensions.Options.Options.Create(new ConfigurationStoreOptions()));
        db.Database.EnsureCreated();
        return db;
    }

    [Fact]
    public async Task PasswordValidator_GrantsTheUserWithTheRightPassword()
    {
        var context = new ResourceOwnerPasswordValidationContext { UserName = "alice", Password = "s3cret!" };
        await new ResourceOwnerPasswordValidator(_users).ValidateAsync(context);

        Assert.False(context.Result!.IsError);
        var id = _users.Users.Single().Id.ToString();
        Assert.Equal([id, "password", "local"], new[] { "sub", "amr", "idp" }.Select(t => context.Result.Subject!.FindFirst(t)!.Value));
    }

    [Theory]
    [InlineData("alice", "wrong")]       // stored hash differs
    [InlineData("alice", "S3CRET!")]     // the compare is case-sensitive
    [InlineData("bob", "s3cret!")]       // no such user
    public async Task PasswordValidator_RefusesWithOneMessage(string user, string password)
    {
        var context = new ResourceOwnerPasswordValidationContext { UserName = user, Password = password };
        await new ResourceOwnerPasswordValidator(_users).ValidateAsync(context);

        Assert.True(context.Result!.IsError);
        Assert.Equal(TokenRequestErrors.InvalidGrant, context.Result.Error);
        Assert.Equal("invalid username or password", context.Result.ErrorDescription);
    }

    [Fact]
    public async Task PasswordValidator_TurnsADatabaseFailureIntoARefusal()
    {
        var server = Environment.GetEnvironmentVariable("DORVOZA_TEST_POSTGRES") ?? "Host=127.0.0.1;Port=5433;Username=ems;Password=ems";
        using var missing = new UsersDb(new DbContextOptionsBuilder<UsersDb>().UseNpgsql($"{server};Database=dorvoza_oauth_missing_{Guid.NewGuid():N}").Options);
        var context = new ResourceOwnerPasswordValidationContext { UserName = "alice", Password = "s3cret!" };
        await new ResourceOwnerPasswordValidator(missing).ValidateAsync(context);

        Assert.True(context.Result!.IsError);
        Assert.Contains("does not exist", context.Result.ErrorDescription);
    }

    [Fact]
    public async Task ProfileService_IssuesEmailAndNameOfTheSubject()
    {
        var id = _users.Users.Single().Id.ToString();
        var service = new ProfileService(_users);
        var profile = new ProfileDataRequestContext { Subject = new ClaimsPrincipal(new ClaimsIdentity([new Claim("sub", id)])) };
        await service.GetProfileDataAsync(profile);
        var active = new IsActiveContext();
        await service.IsActiveAsync(active);

        Assert.Equal([("email", "alice@mail.example"), ("name", "Alice A")], profile.IssuedClaims.Select(c => (c.Type, c.Value)));
        Assert.True(active.IsActive);
    }

    static PersistedGrant Grant(string key, string subject, string client, string type, string data = "d") =>
        new() { Key = key, SubjectId = subject, ClientId = client, Type = type, SessionId = "s-" + subject, Data = data };

    [Fact]
    public async Task GrantStore_StoresAndReadsBackAGrant()
    {
        using (var db = Grants()) await new PersistedGrantStore(db).StoreAsync(Grant("k1", "alice", "DorvoZa", "refresh_token", "payload"));

        using var fresh = Grants();
        var read = await new PersistedGrantStore(fresh).GetAsync("k1");
        Assert.Equal(("alice", "DorvoZa", "refresh_token", "payload"), (read.SubjectId, read.ClientId, read.Type, read.Data));
        Assert.Null(await new PersistedGrantStore(fresh).GetAsync("nope"));
    }

    [Fact]
    public async Task GrantStore_StoringAnExistingKeyReplacesTheGrant()
    {
        using (var db = Grants())
        {
            var store = new PersistedGrantStore(db);
            await store.StoreAsync(Grant("k1", "alice", "DorvoZa", "refresh_token", "old"));
            await store.StoreAsync(Grant("k1", "bob", "other", "code", "new"));
        }

        using var fresh = Grants();
        var read = await new PersistedGrantStore(fresh).GetAsync("k1");
        Assert.Equal(("bob", "other", "code", "new"), (read.SubjectId, read.ClientId, read.Type, read.Data));
        Assert.Single(fresh.PersistedGrants);
    }

    [Fact]
    public async Task GrantStore_FiltersAndRemoves()
    {
        using var db = Grants();
        var store = new PersistedGrantStore(db);
        foreach (var g in new[] { Grant("a1", "alice", "DorvoZa", "code"), Grant("a2", "alice", "DorvoZa", "refresh_token"),
                     Grant("a3", "alice", "other", "code"), Grant("b1", "bob", "DorvoZa", "code") })
            await store.StoreAsync(g);

        Assert.Equal(["a1", "a2"], (await store.GetAllAsync(new PersistedGrantFilter { SubjectId = "alice", ClientId = "DorvoZa" })).Select(g => g.Key).Order());
        Assert.Equal(["a1", "b1"], (await store.GetAllAsync(new PersistedGrantFilter { Type = "code", ClientId = "DorvoZa", SessionId = " " })).Select(g => g.Key).Order());
        Assert.Equal(4, (await store.GetAllAsync(new PersistedGrantFilter())).Count());

        await store.RemoveAsync("a3");
        await store.RemoveAsync("missing");
        await store.RemoveAllAsync(new PersistedGrantFilter { SubjectId = "alice" });
        Assert.Equal(["b1"], (await store.GetAllAsync(new PersistedGrantFilter())).Select(g => g.Key));

        await store.RemoveAllAsync(new PersistedGrantFilter());
        Assert.Empty(await store.GetAllAsync(new PersistedGrantFilter()));
    }
}
