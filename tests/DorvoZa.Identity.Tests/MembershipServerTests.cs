using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Sockets;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using DorvoZa.Identity.Data;
using DorvoZa.Identity.Services.AuthFeatures;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.IdentityModel.Tokens;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The membership server joined as the broker joins it (<see cref="MembershipServer.AddMembershipServer"/>):
/// a database of its own on the PostgreSQL server at DORVOZA_TEST_POSTGRES (default 127.0.0.1:5433, user ems;
/// tests/start-postgres.sh starts one), mail to an SMTP listener on 127.0.0.1, payment setups from a listener too.
/// </summary>
sealed class Membership : IAsyncDisposable
{
    const string Key = "membership-test-signing-key-0123456789abcdef";
    public SmtpListener Smtp { get; } = new();
    public ServiceProvider Services { get; }
    readonly List<IHostedService> _started = new();

    public Membership(string? revolutUrl = null)
    {
        var server = Environment.GetEnvironmentVariable("DORVOZA_TEST_POSTGRES") ?? "Host=127.0.0.1;Port=5433;Username=ems;Password=ems";
        var config = new ConfigurationBuilder().AddInMemoryCollection(new Dictionary<string, string?>
        {
            ["ConnectionStrings:Membership"] = $"{server};Database=dorvoza_membership_{Guid.NewGuid():N}",
            ["Smtp:Server"] = "127.0.0.1", ["Smtp:Port"] = Smtp.Port.ToString(), ["Smtp:UseSsl"] = "false", ["Smtp:EnableSsl"] = "false",
            ["Smtp:Username"] = "mailer", ["Smtp:Email"] = "noreply@mailer.example", ["Smtp:Password"] = "pw", ["Smtp:Timeout"] = "5",
            ["Jwt:Key"] = Key, ["Jwt:Issuer"] = "dorvoza", ["Jwt:Audience"] = "members", ["Jwt:Expires"] = "5",
            ["Revolut:ApiUrl"] = revolutUrl, ["Revolut:ApiKey"] = "revolut-key",
        }).Build();
        Services = new ServiceCollection().AddLogging().AddMembershipServer(config).BuildServiceProvider();
        using var scope = Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<DorvoZaIdentityDbContext>().Database.EnsureCreated();
    }

    public static TokenValidationParameters Validation => new()
    {
        ValidIssuer = "dorvoza", ValidAudience = "members", IssuerSigningKey = new SymmetricSecurityKey(Encoding.UTF8.GetBytes(Key)),
    };

    public async Task StartAsync<T>() where T : IHostedService
    {
        var service = Services.GetServices<IHostedService>().OfType<T>().Single();
        await service.StartAsync(default);
        _started.Add(service);
    }

    public async Task<ApplicationUser> AddUserAsync(string name, string? expiry, bool member, string? revolutSetupId = null)
    {
        using var scope = Services.CreateScope();
        var users = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
        var roles = scope.ServiceProvider.GetRequiredService<RoleManager<IdentityRole>>();
        if (!await roles.RoleExistsAsync("Member")) await roles.CreateAsync(new IdentityRole("Member"));
        var user = new ApplicationUser
        {
            UserName = name, Email = $"{name}@example.org", PersonalEmail = $"{name}@home.example", FirstName = name.ToUpperInvariant(),
            MembershipExpiry = expiry, RevolutSetupId = revolutSetupId, BrugerIde = $"id-{name}", Balance = "100",
        };
        Assert.True((await users.CreateAsync(user)).Succeeded);
        if (member) await users.AddToRoleAsync(user, "Member");
        return user;
    }

    public async ValueTask DisposeAsync()
    {
        foreach (var s in _started) await s.StopAsync(default);
        using (var scope = Services.CreateScope())
            await scope.ServiceProvider.GetRequiredService<DorvoZaIdentityDbContext>().Database.EnsureDeletedAsync();
        await Services.DisposeAsync();
        Smtp.Dispose();
    }
}

/// <summary>A minimal SMTP server on 127.0.0.1 that keeps each message's recipients and data.</summary>
sealed class SmtpListener : IDisposable
{
    readonly TcpListener _listener = new(IPAddress.Loopback, 0);
    public int Port { get; }
    public List<(string To, string Data)> Messages { get; } = new();
    public bool Refuse { get; set; }

    public SmtpListener()
    {
        _listener.Start();
        Port = ((IPEndPoint)_listener.LocalEndpoint).Port;
        _ = Task.Run(async () =>
        {
            while (true)
            {
                TcpClient client;
                try { client = await _listener.AcceptTcpClientAsync(); } catch { return; }
                _ = Task.Run(() => ServeAsync(client));
            }
        });
    }

    async Task ServeAsync(TcpClient client)
    {
        using var _ = client;
        using var stream = client.GetStream();
        using var reader = new StreamReader(stream, Encoding.UTF8);
        await using var writer = new StreamWriter(stream, new UTF8Encoding(false)) { NewLine = "\r\n", AutoFlush = true };
        await writer.WriteLineAsync(Refuse ? "554 no service" : "220 127.0.0.1 ready");
        if (Refuse) return;
        var to = new List<string>();
        while (await reader.ReadLineAsync() is { } line)
        {
            var verb = line.Split(' ')[0].ToUpperInvariant();
            if (verb == "RCPT") to.Add(line[(line.IndexOf('<') + 1)..line.IndexOf('>')]);
            if (verb == "DATA")
            {
                await writer.WriteLineAsync("354 go ahead");
                var data = new StringBuilder();
                while (await reader.ReadLineAsync() is { } l && l != ".") data.Append(l).Append("\r\n");
                lock (Messages) Messages.Add((string.Join(",", to), Decode(data.ToString())));
                to.Clear();
                await writer.WriteLineAsync("250 queued");
                continue;
            }
            if (verb == "QUIT") { await writer.WriteLineAsync("221 bye"); return; }
            await writer.WriteLineAsync("250 ok");
        }
    }

    /// <summary>The message with its base64 subject words and body decoded.</summary>
    static string Decode(string data)
    {
        data = System.Text.RegularExpressions.Regex.Replace(data, @"=\?utf-8\?B\?([^?]*)\?=\s*", w => Encoding.UTF8.GetString(Convert.FromBase64String(w.Groups[1].Value)));
        var split = data.IndexOf("\r\n\r\n", StringComparison.Ordinal);
        return split < 0 || !data[..split].Contains("Content-Transfer-Encoding: base64") ? data
            : data[..split] + "\r\n\r\n" + Encoding.UTF8.GetString(Convert.FromBase64String(data[split..].Replace("\r\n", "")));
    }

    public async Task<List<(string To, string Data)>> WaitForAsync(int count, int seconds = 10)
    {
        for (var i = 0; i < seconds * 10 && Messages.Count < count; i++) await Task.Delay(100);
        lock (Messages) return Messages.ToList();
    }

    public void Dispose() => _listener.Stop();
}

public sealed class MembershipServerTests
{
    static readonly string Buffers = Path.Combine(AppContext.BaseDirectory, "EmailBuffers");

    // ── tokens ───────────────────────────────────────────────────────────────

    [Fact]
    public async Task Refresh_token_gives_a_signed_access_token_and_is_rotated()
    {
        await using var m = new Membership();
        await m.AddUserAsync("ana", null, false);
        var tokens = m.Services.GetRequiredService<SecurityTokenProvider>();
        using var scope = m.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<DorvoZaIdentityDbContext>();
        db.RefreshTokens.Add(new RefreshToken { Token = "refresh-1", UserId = "ana", Expires = DateTime.UtcNow.AddDays(1) });
        await db.SaveChangesAsync();

        var (access, refresh) = (await tokens.AccessKeyMaintenance("refresh-1", db))!.Value;

        var principal = new JwtSecurityTokenHandler().ValidateToken(access, Membership.Validation, out _);
        Assert.Equal("ana", principal.Identity!.Name);
        Assert.Matches("^[0-9]+$", principal.FindFirst(ClaimTypes.Authentication)!.Value);
        var rotated = await db.RefreshTokens.AsNoTracking().SingleAsync();
        Assert.Equal(512, rotated.Token.Length);
        Assert.True(rotated.Expires > DateTime.UtcNow.AddDays(179));
        Assert.Null(await tokens.AccessKeyMaintenance("refresh-1", db));
        Assert.Equal(rotated.Token, refresh);
        Assert.NotNull(await tokens.AccessKeyMaintenance(refresh, db));   // the client's next refresh
    }

    [Fact]
    public async Task Refresh_is_refused_when_expired_unknown_or_its_user_is_gone()
    {
        await using var m = new Membership();
        await m.AddUserAsync("ana", null, false);
        var tokens = m.Services.GetRequiredService<SecurityTokenProvider>();
        using var scope = m.Services.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<DorvoZaIdentityDbContext>();
        db.RefreshTokens.AddRange(
            new RefreshToken { Token = "old", UserId = "ana", Expires = DateTime.UtcNow.AddMinutes(-1) },
            new RefreshToken { Token = "orphan", UserId = "ghost", Expires = DateTime.UtcNow.AddDays(1) });
        await db.SaveChangesAsync();

        Assert.Null(await tokens.AccessKeyMaintenance("old", db));
        Assert.Null(await tokens.AccessKeyMaintenance("orphan", db));
        Assert.Null(await tokens.AccessKeyMaintenance("never-issued", db));
    }

    [Fact]
    public void Token_provider_rules_key_required_claims_required_and_client_information()
    {
        Assert.Throws<InvalidOperationException>(() => new SecurityTokenProvider(new SecurityTokenProvider.JwtOptions(), DbType.Postgres));
        var tokens = new SecurityTokenProvider(new SecurityTokenProvider.JwtOptions { Key = new string('k', 32) }, DbType.Postgres);
        Assert.Throws<ArgumentNullException>(() => tokens.GetJWTAccess([]));

        var direct = new DefaultHttpContext();
        direct.Connection.RemoteIpAddress = IPAddress.Parse("127.0.0.5");
        direct.Connection.RemotePort = 4000;
        direct.Request.Headers.UserAgent = "agent/1";
        Assert.Equal("127.0.0.5:4000;agent/1;", SecurityTokenProvider.ClientInformation(direct.Request));
        direct.Request.Headers["X-Forwarded-For"] = "10.1.2.3";
        Assert.Equal("10.1.2.3:4000;agent/1;", SecurityTokenProvider.ClientInformation(direct.Request));
    }

    // ── mail ─────────────────────────────────────────────────────────────────

    [Fact]
    public async Task Mail_is_queued_and_delivered_by_smtp()
    {
        await using var m = new Membership();
        await m.StartAsync<EmailSender.EmailMessageQueue>();

        await m.Services.GetRequiredService<IEmailSender>().SendEmailAsync("ana@example.org", "Velkommen", "<p>Hej</p>");

        var (to, data) = Assert.Single(await m.Smtp.WaitForAsync(1));
        Assert.Equal("ana@example.org", to);
        Assert.Contains("Subject: Velkommen", data);
        Assert.Contains("From: \"Platform\" <noreply@mailer.example>", data);
    }

    [Fact]
    public async Task Failed_mail_is_buffered_to_disk_and_the_loader_requeues_due_and_drops_stale_ones()
    {
        if (Directory.Exists(Buffers)) Directory.Delete(Buffers, true);
        await using var m = new Membership();
        m.Smtp.Refuse = true;
        await m.StartAsync<EmailSender.EmailMessageQueue>();
        await m.Services.GetRequiredService<IEmailSender>().SendEmailAsync("bo@example.org", "Retry", "body");

        string[] files = [];
        for (var i = 0; i < 100 && files.Length == 0; i++) { await Task.Delay(100); files = Directory.Exists(Buffers) ? Directory.GetFiles(Buffers) : []; }
        var buffered = JsonSerializer.Deserialize<EmailSender.EmailMessage>(await File.ReadAllTextAsync(Assert.Single(files)))!;
        Assert.Equal((1, "bo@example.org"), ((int)buffered.Attempts, buffered.Email));
        Assert.True(buffered.Relative > DateTime.UtcNow.AddMinutes(5));

        // due now, and one not due that is older than a day
        buffered.Relative = DateTime.UtcNow.AddMinutes(-1);
        await File.WriteAllTextAsync(files[0], JsonSerializer.Serialize(buffered));
        var stale = Path.Combine(Buffers, "stale.json");
        await File.WriteAllTextAsync(stale, JsonSerializer.Serialize(new EmailSender.EmailMessage { Email = "x@example.org", Created = DateTime.UtcNow.AddDays(-2), Relative = DateTime.UtcNow.AddHours(1) }));
        m.Smtp.Refuse = false;
        await m.StartAsync<EmailSender.EmailMessageLoader>();

        Assert.Equal("bo@example.org", Assert.Single(await m.Smtp.WaitForAsync(1)).To);
        Assert.Empty(Directory.GetFiles(Buffers));
    }

    [Fact]
    public void Mail_sender_needs_a_server_and_a_valid_port()
    {
        Assert.Throws<InvalidOperationException>(() => new EmailSender(new EmailSender.SmtpOptions()));
        Assert.Throws<InvalidOperationException>(() => new EmailSender(new EmailSender.SmtpOptions { Server = "127.0.0.1", Port = 70000 }));
    }
}

[CollectionDefinition("membership-clock", DisableParallelization = true)]
public sealed class MembershipClockCollection;

/// <summary>
/// The expiry notification service as the host runs it (started, first pass 15 s later). The local clock is put in
/// a zone where it is past 08:00, so the daily staff summary is due too; no other test runs meanwhile.
/// </summary>
[Collection("membership-clock")]
public sealed class ExpiryNotificationTests
{
    [Fact]
    public async Task Lapsed_member_loses_membership_and_autopay_and_staff_and_members_are_mailed()
    {
        var tz = Environment.GetEnvironmentVariable("TZ");
        var shift = 14 - DateTime.UtcNow.Hour;
        Environment.SetEnvironmentVariable("TZ", shift >= 0 ? $"Etc/GMT-{shift}" : $"Etc/GMT+{-shift}");
        TimeZoneInfo.ClearCachedData();
        var cancelled = new List<string>();
        using var revolut = new LocalHttpServer(async (ctx, _) =>
        {
            if (ctx.Request.HttpMethod == "POST") lock (cancelled) cancelled.Add(ctx.Request.Url!.AbsolutePath + " " + ctx.Request.Headers["Authorization"]);
            else await LocalHttpServer.Reply(ctx, 200, new[] { new { id = "setup-ana", state = "active" }, new { id = "other", state = "cancelled" } });
        });
        try
        {
            await using var m = new Membership(revolut.Url + "api/");
            var today = DateOnly.FromDateTime(DateTime.Now);
            await m.AddUserAsync("ana", today.AddDays(-1).ToString("yyyy-MM-dd"), true, "setup-ana");
            await m.AddUserAsync("bo", today.AddDays(2).ToString("yyyy-MM-dd"), true);
            await m.AddUserAsync("cy", null, false);
            await m.StartAsync<EmailSender.EmailMessageQueue>();
            await m.StartAsync<ExpiryNotificationService>();

            var mails = await m.Smtp.WaitForAsync(3, 40);

            Assert.Equal(["/api/payment-setups/setup-ana/cancel Bearer revolut-key"], cancelled);
            using var scope = m.Services.CreateScope();
            var users = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
            var ana = await users.FindByNameAsync("ana");
            Assert.Empty(await users.GetRolesAsync(ana!));
            Assert.Equal((null, null, ""), (ana!.RevolutSetupId, ana.LatestInvoiceId, ana.Balance));
            Assert.Equal(["Member"], await users.GetRolesAsync((await users.FindByNameAsync("bo"))!));

            var summary = Assert.Single(mails, x => x.To == "staff@notify.example").Data;
            Assert.Contains("Subject: DorvoZa \u2013 Medlem: 1 i risiko, 1 lapsed", summary);
            Assert.Contains($"<strong>BO</strong> \u2014 {today.AddDays(2):yyyy-MM-dd}", summary);
            Assert.Contains($"<strong>ANA</strong> \u2014 {today.AddDays(-1):yyyy-MM-dd}", summary);
            Assert.Contains(mails, x => x.To == "ana@example.org" && x.Data.Contains("Dit medlemskab er udløbet"));
            Assert.Contains(mails, x => x.To == "cy@example.org" && x.Data.Contains("Dit medlemskab er inaktivt"));
            Assert.DoesNotContain(mails, x => x.To == "bo@example.org");
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", tz);
            TimeZoneInfo.ClearCachedData();
        }
    }
}

/// <summary>The broker with the user database and the membership server switched on (off by default).</summary>
[Collection("broker")]
public sealed class ServerDatabasesOnBrokerTests(ProviderFixture provider)
{
    [Fact]
    public async Task Switched_on_broker_creates_both_databases_and_keeps_serving()
    {
        var sqlite = Path.Combine(Path.GetTempPath(), $"dorvoza-broker-userdb-{Guid.NewGuid():N}.sqlite");
        var database = $"dorvoza_broker_{Guid.NewGuid():N}";
        var server = Environment.GetEnvironmentVariable("DORVOZA_TEST_POSTGRES") ?? "Host=127.0.0.1;Port=5433;Username=ems;Password=ems";
        using var smtp = new SmtpListener();
        var env = new Dictionary<string, string>
        {
            ["UserDatabase__Enabled"] = "true", ["ConnectionStrings__UserDatabase"] = $"Data Source={sqlite};Pooling=false",
            ["Membership__Enabled"] = "true", ["ConnectionStrings__Membership"] = $"{server};Database={database}",
            ["Smtp__Server"] = "127.0.0.1", ["Smtp__Port"] = smtp.Port.ToString(), ["Jwt__Key"] = new string('k', 32),
        };
        foreach (var (k, v) in env) Environment.SetEnvironmentVariable(k, v);
        try
        {
            await using (var broker = await Broker.StartAsync(provider))
                Assert.True((await broker.Http.GetAsync("/api/status")).IsSuccessStatusCode);

            var userDb = new DbContextOptionsBuilder<IdentityDbContext>().UseSqlite($"Data Source={sqlite};Pooling=false").Options;
            await using (var db = new IdentityDbContext(userDb))
                Assert.Equal(0, await db.Users.CountAsync());
            var membershipDb = new DbContextOptionsBuilder<DorvoZaIdentityDbContext>().UseNpgsql($"{server};Database={database}").Options;
            await using (var db = new DorvoZaIdentityDbContext(membershipDb))
            {
                Assert.Equal(0, await db.Users.CountAsync());
                await db.Database.EnsureDeletedAsync();
            }
        }
        finally
        {
            foreach (var k in env.Keys) Environment.SetEnvironmentVariable(k, null);
            File.Delete(sqlite);
        }
    }
}
