using System.Text.Json;
using DorvoZa.Identity.Models;
using DorvoZa.Identity.Server.Controllers;
using DorvoZa.Infrastructure.Data;
using DorvoZa.Infrastructure.Entities;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The server-side user services on their own SQLite file, joined as the broker joins them
/// (<see cref="UserDatabase.AddUserDatabase"/>), called through their public calls.
/// </summary>
public sealed class UserDatabaseServiceTests : IDisposable
{
    readonly string _file = Path.Combine(Path.GetTempPath(), $"dorvoza-userdb-{Guid.NewGuid():N}.sqlite");
    readonly ServiceProvider _services;
    readonly IServiceScope _scope;
    IdentityDbContext Db => _scope.ServiceProvider.GetRequiredService<IdentityDbContext>();

    public UserDatabaseServiceTests() : this(new Dictionary<string, string?>()) { }

    UserDatabaseServiceTests(Dictionary<string, string?> settings)
    {
        var config = new ConfigurationBuilder().AddInMemoryCollection(settings).Build();
        _services = new ServiceCollection().AddLogging().AddSingleton<IConfiguration>(config)
            .AddUserDatabase($"Data Source={_file};Pooling=false").BuildServiceProvider();
        _scope = _services.CreateScope();
        Db.Database.EnsureCreated();
    }

    public void Dispose()
    {
        _scope.Dispose();
        _services.Dispose();
        File.Delete(_file);
    }

    // ── registration and password login ──────────────────────────────────────

    [Fact]
    public async Task Registered_user_logs_in_with_the_password_and_not_with_another()
    {
        var (ok, id, error) = await UserManagementService.RegisterUserAsync(Db, "ana", "correct horse", "ana@example.org", null, 1);
        Assert.True(ok, error);

        Assert.Equal((true, id, ""), await UserManagementService.LoginUserAsync(Db, "ana", "correct horse"));
        Assert.Equal((false, 0L, "Invalid username or password"), await UserManagementService.LoginUserAsync(Db, "ana", "wrong horse"));
        Assert.Equal((false, 0L, "Invalid username or password"), await UserManagementService.LoginUserAsync(Db, "nobody", "correct horse"));
    }

    [Fact]
    public async Task Registration_rules_duplicate_name_and_short_password()
    {
        await UserManagementService.RegisterUserAsync(Db, "ana", "correct horse", null, null, 1);
        Assert.Equal("User already exists", (await UserManagementService.RegisterUserAsync(Db, "ana", "another one", null, null, 1)).Error);
        Assert.Equal("Password must be at least 8 characters long.", (await UserManagementService.RegisterUserAsync(Db, "bo", "short", null, null, 1)).Error);
    }

    [Fact]
    public async Task Social_account_without_password_cannot_use_password_login()
    {
        Db.Users.Add(new User { Username = "sam", Email = "sam@example.org" });
        await Db.SaveChangesAsync();
        Assert.Equal("This account uses a different login method", (await UserManagementService.LoginUserAsync(Db, "sam", "anything!")).Error);
    }

    // ── invitation codes ─────────────────────────────────────────────────────

    [Fact]
    public async Task Employer_invitation_is_claimed_and_makes_an_enterprise_manager_and_admin()
    {
        Db.InvitationCodes.Add(new InvitationCode { Code = "EMP-1", Email = "boss@example.org", IsActive = true, CreatedByModeratorId = 7, SignupAsEmployer = true });
        await Db.SaveChangesAsync();

        var (ok, id, error) = await UserManagementService.RegisterUserAsync(Db, "boss", "correct horse", "other@example.org", "EMP-1", 1);

        Assert.True(ok, error);
        var user = Db.Users.Single(u => u.Id == id);
        Assert.Equal("boss@example.org", user.Email);
        Assert.True(user.IsEnterpriseManager);
        Assert.NotNull(await Db.EnterpriseAdmins.FindAsync("boss@example.org"));
        var code = Db.InvitationCodes.Single();
        Assert.True(code.IsClaimed);
        Assert.Equal("boss", code.ClaimedName);
        Assert.Equal("Invitation code has already been used", (await UserManagementService.RegisterUserAsync(Db, "boss2", "correct horse", null, "EMP-1", 1)).Error);
    }

    [Fact]
    public async Task Unusable_invitation_codes_are_refused()
    {
        Db.InvitationCodes.AddRange(
            new InvitationCode { Code = "OFF", IsActive = false },
            new InvitationCode { Code = "OLD", IsActive = true, ExpiresAt = DateTime.UtcNow.AddDays(-1) });
        await Db.SaveChangesAsync();

        Assert.Equal("Invalid invitation code", (await UserManagementService.RegisterUserAsync(Db, "a", "correct horse", null, "NONE", 1)).Error);
        Assert.Equal("Invitation code is not active", (await UserManagementService.RegisterUserAsync(Db, "a", "correct horse", null, "OFF", 1)).Error);
        Assert.Equal("Invitation code has expired", (await UserManagementService.RegisterUserAsync(Db, "a", "correct horse", null, "OLD", 1)).Error);
        Assert.Empty(Db.Users);
    }

    // ── social login (provider userinfo on a local listener) ─────────────────

    [Fact]
    public async Task Social_login_creates_the_account_from_the_providers_userinfo()
    {
        using var provider = new LocalHttpServer((ctx, _) =>
            LocalHttpServer.Reply(ctx, 200, new { sub = "abc123456789", preferred_username = "river", email = "river@example.org" }));
        var (error, username, email) = await SocialLoginAsync(provider.Url, "token-1", "test");

        Assert.Equal(("", "river", "river@example.org"), (error, username, email));
        Assert.Equal("Bearer token-1", provider.Requests[0].Headers["Authorization"]);
        Assert.Null(Db.Users.Single().PasswordHash);

        // the same e-mail again (the stored id is not the provider's sub) is refused
        Assert.Equal("Email already registered", (await SocialLoginAsync(provider.Url, "token-1", "test")).Error);
    }

    [Fact]
    public async Task Social_login_failures_unknown_provider_and_provider_error()
    {
        using var provider = new LocalHttpServer((ctx, _) => LocalHttpServer.Reply(ctx, 401));
        Assert.Equal("Unsupported provider", (await SocialLoginAsync(provider.Url, "t", "other")).Error);
        Assert.Equal("Failed to fetch user information", (await SocialLoginAsync(provider.Url, "t", "test")).Error);
        Assert.Empty(Db.Users);
    }

    async Task<(string? Error, string? Username, string? Email)> SocialLoginAsync(string userInfoUrl, string token, string providerName)
    {
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?> { ["OAuth:Providers:test:UserInfoUrl"] = userInfoUrl }).Build();
        using var services = new ServiceCollection().AddSingleton<IConfiguration>(config).AddSingleton<DorvoZa.OAuth.OAuthConfigService>().BuildServiceProvider();
        // a request being handled, as in the server
        new HttpContextAccessor().HttpContext = new DefaultHttpContext { RequestServices = services };
        try { return await UserManagementService.SocialLoginAsync(Db, token, providerName, null, 1); }
        finally { new HttpContextAccessor().HttpContext = null; }
    }

    // ── profile and role tables ──────────────────────────────────────────────

    [Fact]
    public async Task Profile_lists_the_roles_of_each_table_the_user_is_in()
    {
        var (_, id, _) = await UserManagementService.RegisterUserAsync(Db, "ana", "correct horse", "ana@example.org", null, 1);
        UserProfileService.UpdateUserRoles(Db, (int)id, ["moderators", "dashboard_users"], null);

        var profile = JsonDocument.Parse(UserProfileService.GetUserProfile(Db, id.ToString())).RootElement;

        Assert.True(profile.GetProperty("success").GetBoolean());
        Assert.Equal(["moderators", "dashboard_users"], profile.GetProperty("roles").EnumerateArray().Select(r => r.GetString()));
        Assert.Single(Db.ModeratorRoles);
        Assert.Empty(Db.AdminRoles);
        Assert.False(JsonDocument.Parse(UserProfileService.GetUserProfile(Db, "999")).RootElement.GetProperty("success").GetBoolean());
    }

    [Fact]
    public async Task Admin_role_replaces_capabilities_and_adds_an_admin_attribute_and_removal_drops_both()
    {
        var (_, id, _) = await UserManagementService.RegisterUserAsync(Db, "ana", "correct horse", "ana@example.org", null, 1);
        UserProfileService.UpdateUserRoles(Db, (int)id, ["staff", "manual_users"], null);

        Assert.Equal(("", "ana", "admins", "add"), UserProfileService.UpdateUserRoles(Db, (int)id, ["admins"], null));
        Assert.Empty(Db.StaffRoles);
        Assert.Empty(Db.ManualUserRoles);
        Assert.Equal("ana@example.org", Db.AdminRoles.Single().Discord);
        Assert.Equal(0, Db.AdminAttributes.Single().RankIndex);
        UserProfileService.UpdateUserRoles(Db, (int)id, ["admins"], null);
        Assert.Single(Db.AdminAttributes);

        Assert.Equal(("", "ana", "admins", "remove"), UserProfileService.UpdateUserRoles(Db, (int)id, null, ["admins"]));
        Assert.Empty(Db.AdminRoles);
        Assert.Empty(Db.AdminAttributes);
        Assert.Equal("User not found.", UserProfileService.UpdateUserRoles(Db, 999, ["admins"], null).Error);
    }

    [Fact]
    public async Task Profile_update_sets_given_fields_and_strips_tags_from_about()
    {
        var (_, id, _) = await UserManagementService.RegisterUserAsync(Db, "ana", "correct horse", "ana@example.org", null, 1);

        Assert.Equal("", UserProfileService.UpdateUserProfile(Db, id.ToString(), new UpdateUserProfileRequest
        {
            NewNickname = "Nan", NewName = " ", NewAbout = "<p>Hi</p><img src=x onerror=go()>", NewPublicProfile = true
        }));

        var user = Db.Users.Single();
        Assert.Equal(("Nan", null, "<p>Hi</p>", true), (user.Nickname, user.Name, user.About, user.PublicProfile));
        Assert.Equal("User not found.", UserProfileService.UpdateUserProfile(Db, "999", new UpdateUserProfileRequest()));
    }

    // ── protected roles ──────────────────────────────────────────────────────

    [Fact]
    public async Task Protected_roles_cannot_be_removed_until_their_protection_is_lifted()
    {
        var svc = _scope.ServiceProvider.GetRequiredService<IProtectedUserService>();
        var (userId, admin) = (Guid.NewGuid(), Guid.NewGuid());
        foreach (var name in new[] { "Member", "Coach" })
        {
            var role = new RoleEntity { Id = Guid.NewGuid(), Name = name };
            Db.UserRoles.Add(new UserRoleEntity { UserId = userId, RoleId = role.Id, Role = role });
        }
        await Db.SaveChangesAsync();

        await svc.SetProtectedRolesAsync(userId, ["Member", "Registered", "Member"], admin);

        Assert.Equal(["Member"], await svc.GetProtectedRolesAsync(userId));
        Assert.Equal(["Coach"], await svc.GetRemovableRolesAsync(userId));
        Assert.True(await svc.IsRoleProtectedAsync(userId, "Member"));
        Assert.False(await svc.IsRoleProtectedAsync(userId, "Registered"));
        Assert.Equal(admin, Db.ProtectedUsers.Single().SetById);

        await svc.RemoveProtectionAsync(userId, "Member");
        Assert.Empty(await svc.GetProtectedRolesAsync(userId));
        Assert.False(Db.ProtectedUsers.Single().IsProtected);
        Assert.Equal(2, (await svc.GetRemovableRolesAsync(userId)).Count);
    }

    // ── OAuth interaction (ASP.NET Identity password check) ─────────────────

    [Fact]
    public async Task Interaction_login_checks_the_password_of_the_user_found_by_name_or_email()
    {
        var users = _scope.ServiceProvider.GetRequiredService<UserManager<DorvoZa.Identity.Server.User>>();
        var created = await users.CreateAsync(new DorvoZa.Identity.Server.User { UserName = "pit", Email = "pit@example.org", Team = "Blue" }, "Passw0rd!");
        Assert.True(created.Succeeded);
        var svc = _scope.ServiceProvider.GetRequiredService<OAuthInteractionService>();

        Assert.True((await svc.LoginOAuthInteractionRequest("pit", "Passw0rd!", default)).Valid);
        Assert.True((await svc.LoginOAuthInteractionRequest("pit@example.org", "Passw0rd!", default)).Valid);

        var wrong = await svc.LoginOAuthInteractionRequest("pit", "nope", default);
        Assert.Equal((false, "Invalid password", "Blue"), (wrong.Valid, wrong.Message, wrong.Team));
        Assert.True(wrong.Expires < DateTime.Now);
        var unknown = await svc.LoginOAuthInteractionRequest("ghost", "Passw0rd!", default);
        Assert.Equal((false, "Missing password", "Unassigned Crew"), (unknown.Valid, unknown.Message, unknown.Team));
    }
}
