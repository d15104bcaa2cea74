using System.Net;
using System.Net.Mail;
using DorvoZa.Identity.Data;
using DorvoZa.Identity.Services.AuthFeatures;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace DorvoZa.Identity;

/// <summary>
/// Hosted service that sends a daily email to admins about membership expiries and
/// notifies the affected member when a membership has been revoked.
///
/// Two background mechanisms:
/// 1. Daily summary (08:00 local time) – one email to staff listing at-risk members
///    (inside the warning window) and recently lapsed members.
/// 2. Lapsed-transition sweep (every 15 min) – detects users with expired memberships that
///    still hold the Member role, revokes the role and sends a "your membership has expired"
///    email. Users without the Member role and without an expiry stamp get an
///    "inactive membership" email.
///
/// Reads all configuration from the existing <see cref="SmtpSettings"/> options (same
/// keys used by <see cref="ResendEmailSender"/>). The daily check uses both raw-SMTP and
/// Resend API when both are configured; the member emails go through the registered
/// <c>IEmailSender</c>.
/// </summary>
public class ExpiryNotificationService : BackgroundService
{
    /// <summary>
    /// The hosted service is a singleton, so scoped services such as the DbContext and UserManager
    /// are resolved from a new scope per run rather than injected.
    /// </summary>
    private readonly IServiceScopeFactory _scopeFactory;
    private readonly ILogger<ExpiryNotificationService> _logger;
    private readonly SmtpSettings _smtp;

    /// <summary>Ids of users who have already received the "inactive membership" email.</summary>
    private readonly HashSet<string> _inactiveNotified = new();

    /// <summary>
    /// How often the member-lapsed sweep runs. Each run finds users whose
    /// membershipExpiry has passed but who still hold the Member role, i.e. the
    /// billing scheduler hasn't yet revoked them.
    /// 15 minutes keeps user-visible behaviour snappy without adding meaningful DB load.
    /// </summary>
    private static readonly TimeSpan LapsedSweepInterval = TimeSpan.FromMinutes(15);

    /// <summary>Days-before-expiry threshold that qualifies as "at risk".</summary>
    private static readonly int AtRiskThresholdDays = 3;

    public ExpiryNotificationService(
        IServiceScopeFactory scopeFactory,
        ILogger<ExpiryNotificationService> logger,
        Microsoft.Extensions.Options.IOptions<SmtpSettings> smtpOpts)
    {
        _scopeFactory = scopeFactory;
        _logger = logger;
        // The options value is read once here, so changes to the email settings after startup
        // aren't seen by this service.
        _smtp = smtpOpts.Value;
    }

    // ─────────────────────────────────────────────────────────────────────────
    // BackgroundService entry point
    // ─────────────────────────────────────────────────────────────────────────

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        _logger.LogInformation("ExpiryNotificationService started");

        // Run a startup sweep shortly after boot so a lapse that happened while
        // the service was down (e.g. before deploy) is reconciled immediately.
        try { await Task.Delay(TimeSpan.FromSeconds(15), stoppingToken); } catch (OperationCanceledException) { return; }

        // Track when we last successfully sent the daily summary to avoid double-sending
        // within one run. We simply send at most once per calendar day.
        DateOnly? lastSentDate = null;

        // Lapsed-member sweep runs every 15 minutes (independent of daily-summary cadence).
        var lastLapsedSweep = DateTime.MinValue;

        while (!stoppingToken.IsCancellationRequested)
        {
            var nextCheck = ComputeNextWakeUp(lastSentDate);

            // Sweep at least every LapsedSweepInterval even when there's plenty of
            // time before the next daily summary.
            var nextSweep = lastLapsedSweep + LapsedSweepInterval;
            // On the first pass lastLapsedSweep is DateTime.MinValue, so nextSweep is 15 minutes
            // past MinValue and always earlier than the daily time. The delay is then clamped to
            // zero, and the first sweep runs right after the startup wait.
            if (nextSweep < nextCheck)
                nextCheck = nextSweep;

            var delay = nextCheck - DateTime.Now;
            if (delay < TimeSpan.Zero) delay = TimeSpan.Zero;

            _logger.LogDebug("ExpiryNotificationService: next wake-up in {Minutes:F0} minutes",
                delay.TotalMinutes);

            try
            {
                await Task.Delay(delay, stoppingToken);
            }
            catch (OperationCanceledException)
            {
                // Host is shutting down — exit cleanly.
                break;
            }

            var today = DateOnly.FromDateTime(DateTime.Now);

            // ── Daily summary (at-risk + lapsed) — at most once per calendar day ──
            var dueForDailySummary = lastSentDate != today && DateTime.Now.TimeOfDay >= new TimeSpan(8, 0, 0);
            // The check is "at or after 08:00", not "at 08:00". A service started at 14:00 sends
            // on its first wake-up, and later sweep wake-ups that day pick it up too if it hasn't
            // been sent.
            if (dueForDailySummary)
            {
                try
                {
                    var today1 = DateTime.Now.Date;
                    var soonCutoff = today1.AddDays(AtRiskThresholdDays);

                    // The sample host name counts as no server, so a default config falls back to
                    // the HTTP API or skips the summary.
                    var hasSmtp = !string.IsNullOrWhiteSpace(_smtp.Server) &&
                                  _smtp.Server != "smtp.example.com";
                    var hasResend = !string.IsNullOrWhiteSpace(_smtp.ResendApiKey);

                    if (!hasSmtp && !hasResend)
                    {
                        _logger.LogWarning(
                            "ExpiryNotificationService: no email transport configured (no SMTP server and no ResendApiKey) \u2013 skipping daily summary");
                    }
                    else
                    {
                        var (atRisk, lapsed) = await FetchMembershipListsAsync(today1, soonCutoff, stoppingToken);

                        if (atRisk.Count == 0 && lapsed.Count == 0)
                        {
                            _logger.LogInformation("ExpiryNotificationService: no recipients – nothing to send today");
                        }
                        else
                        {
                            var sentSomething = false;
                            // Check both raw SMTP and Resend independently so every configured
                            // transport is attempted.
                            if (hasSmtp)
                            {
                                await SendViaSmtpAsync(atRisk, lapsed);
                                sentSomething = true;
                            }
                            if (hasResend)
                            {
                                await SendViaResendApiAsync(atRisk, lapsed);
                                sentSomething = true;
                            }
                            // lastSentDate stays unset when there are no recipients or no
                            // transport. After 08:00 the lists are then fetched again on every
                            // sweep wake-up that day until something is sent. Both send methods
                            // log their own delivery failures rather than throwing, so a failed
                            // delivery still counts as sent.
                            if (sentSomething)
                                lastSentDate = today;
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    // The rethrow leaves ExecuteAsync through the exception, so the "stopped" log
                    // line is reached only when the delay itself is cancelled.
                    throw; // re-throw so the shutdown propagates
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "ExpiryNotificationService: error while sending daily summary");
                    // Still mark as "checked" so we don't spin in a hot loop on DB errors.
                    lastSentDate = today;
                }
            }

            // ── Lapsed sweep — runs every LapsedSweepInterval regardless of daily-summary ──
            if (DateTime.Now - lastLapsedSweep >= LapsedSweepInterval)
            {
                // The stamp is taken before the sweep runs. A sweep that throws therefore still
                // waits a full interval before the next attempt instead of retrying at once.
                lastLapsedSweep = DateTime.Now;
                try
                {
                    var (revoked, alreadyRevoked) = await RunLapsedSweepAsync(stoppingToken);
                    if (revoked > 0 || alreadyRevoked > 0)
                    {
                        _logger.LogInformation(
                            "ExpiryNotificationService: lapsed sweep \u2013 {NewlyRevoked} newly revoked (email sent), {AlreadyRevoked} already-revoked synced (no email)",
                            revoked, alreadyRevoked);
                    }
                    else
                    {
                        _logger.LogDebug("ExpiryNotificationService: lapsed sweep \u2013 no stale memberships found");
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    _logger.LogError(ex, "ExpiryNotificationService: error during lapsed sweep");
                }
            }
        }

        _logger.LogInformation("ExpiryNotificationService stopped");
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Lapsed-transition sweep — find users whose membership has actually lapsed,
    // revoke their roles, and email them. Without this, the user-visible state
    // only flips when the billing scheduler happens to run a pass for them.
    // ─────────────────────────────────────────────────────────────────────────

    /// <summary>
    /// Finds every user with an expired membershipExpiry who still holds the Member
    /// role (i.e. the lapse hasn't been detected yet) and revokes their
    /// membership, then emails them.
    ///
    /// This runs every 15 minutes, so the user sees the "membership expired" email
    /// shortly after their expiry passes.
    /// </summary>
    private async Task<(int NewlyRevoked, int AlreadyRevoked)> RunLapsedSweepAsync(CancellationToken ct)
    {
        using var scope = _scopeFactory.CreateScope();
        var userManager = scope.ServiceProvider.GetRequiredService<UserManager<ApplicationUser>>();
        var emailSender = scope.ServiceProvider.GetRequiredService<IEmailSender>();

        // This is the local date. It is formatted as yyyy-MM-dd in the query below so it compares
        // lexicographically with the stored expiry strings.
        var today = DateOnly.FromDateTime(DateTime.Now);
        var newlyRevoked = 0;
        var alreadyRevoked = 0;

        // ── 1. Direct lapsed users (still Member but past expiry) ──────────
        //
        // Users who still hold the Member role while their expiry is past get their
        // autopay cancelled, the role removed and a "membership expired" email.
        //
        // We use SQL prefilter — EF can translate the string comparison directly
        // because the expiry is stored as an ISO-8601 string.
        var lapseCandidates = await userManager.Users
            .Where(u => !string.IsNullOrEmpty(u.MembershipExpiry)
                     && string.Compare(u.MembershipExpiry, today.ToString("yyyy-MM-dd")) < 0)
            .ToListAsync(ct);

        // The candidate query matches every past expiry, including users whose role was removed on
        // an earlier sweep. The role check here keeps them from being emailed twice. An expiry
        // equal to today is not lapsed yet; it qualifies from the next day.
        foreach (var user in lapseCandidates)
        {
            var roles = await userManager.GetRolesAsync(user);
            var isMember = roles.Contains("Member");

            if (isMember)
            {
                // Cancel Revolut autopay before revoking membership.
                if (user.RevolutSetupId is not null)
                {
                    // With no payment service registered, cancellation is skipped but the role and
                    // payment fields are still cleared.
                    var revolut = scope.ServiceProvider.GetService<RevolutService>();
                    if (revolut is not null)
                    {
                        try
                        {
                            // The setup is cancelled unless it is found and already Cancelled, so
                            // an id missing from the list also triggers a cancel call. A failure
                            // is only logged, and the role is still revoked below.
                            var setups = await revolut.GetAllCustomerPaymentSetupsAsync();
                            var setup = setups.FirstOrDefault(s => s.Id == user.RevolutSetupId);
                            if (setup is null || setup.State != RevolutSetupState.Cancelled)
                            {
                                await revolut.CancelPaymentSetupAsync(user.RevolutSetupId);
                            }
                        }
                        catch (Exception ex)
                        {
                            _logger.LogError(ex,
                                "ExpiryNotificationService: failed to cancel Revolut setup for {BrugerIde}",
                                user.BrugerIde);
                        }
                    }
                }
                // Only Member-role users reach this point. The fields are cleared on the same user
                // object that RemoveFromRoleAsync updates, so they are stored together with the
                // role change. MembershipExpiry is left as is, so the user stays a lapse candidate
                // on later sweeps and is skipped there because the role is gone.
                user.LatestInvoiceId = null;
                user.Balance = "";
                user.RevolutSetupId = null;
                await userManager.RemoveFromRoleAsync(user, "Member");
            }
            else
            {
                continue;
            }

            var email = user.Email;
            // A user without an email still loses the role but is not counted in newlyRevoked.
            if (string.IsNullOrWhiteSpace(email)) continue;

            var userName = user.UserName ?? email;
            var subject = "DorvoZa \u2013 Dit medlemskab er udløbet";

            var plainBody =
$"Kære {userName},\n\n" +
$"Sidste dag for DorvoZa medlemskab var {user.MembershipExpiry}, og din adgang er nu inaktiv.\n\n" +
"Hvis du mener det er en fejl, eller du ønsker at forny, skriv venligst på Discordkanalen " +
"'software-forums', og vi viser dig hen til siden, hvor du kan forny dit medlemskab.\n\n" +
"Venlig hilsen,\n" +
"Nordvang Performance\n\n" +
"---\n" +
"(Dette er en automatisk besked)";

            try
            {
                // The role is already removed before this send. If the send fails, the user is not
                // picked up again and never gets the expired email.
                await emailSender.SendEmailAsync(email, subject, plainBody);
                newlyRevoked++;
                _logger.LogInformation(
                    "ExpiryNotificationService: revocation email sent to {Email}",
                    MaskEmail(email));
                continue;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex,
                    "ExpiryNotificationService: failed to send revocation email to {Email}",
                    MaskEmail(email));
            }
        }

        // ── 2. Already-revoked users ─────────────
        //
        // Users without the Member role and without an expiry stamp (e.g. manually
        // revoked) receive an "inactive membership" email.
        //
        // We can't filter this in SQL because Identity stores roles in a separate
        // join table; instead we fetch the candidate set and filter in memory.
        var notMemberUsers = await userManager.Users
            .Where(u => string.IsNullOrEmpty(u.MembershipExpiry)
                     || string.Compare(u.MembershipExpiry, today.ToString("yyyy-MM-dd")) >= 0)
            .Join(userManager.Users,
                  u => u.Id,
                  all => all.Id,
                  (u, all) => new { current = u, all = (ApplicationUser?)null })
            .Select(x => x.current)
            .ToListAsync(ct);

        foreach (var user in notMemberUsers)
        {
            var roles = await userManager.GetRolesAsync(user);
            if (roles.Contains("Member")) continue;  // current member, fine

            // Only users with no Member role and no expiry reach the email. A non-member with a
            // future expiry is skipped.
            if (!string.IsNullOrEmpty(user.MembershipExpiry))
                continue;  // has an expiry stamp — only users without one land here

            // Users already notified during this run of the service are skipped.
            if (_inactiveNotified.Contains(user.Id)) continue;

            var email = user.Email;
            if (string.IsNullOrWhiteSpace(email)) continue;

            var userName = user.UserName ?? email;
            var subject = "DorvoZa \u2013 Dit medlemskab er inaktivt";

            var plainBody =
$"Kære {userName},\n\n" +
"Din adgang til DorvoZa Discord-serveren er inaktiv.\n\n" +
"Hvis du mener det er en fejl, eller du ønsker at forny, skriv venligst på Discordkanalen " +
"'software-forums', og vi viser dig hen til siden, hvor du kan forny dit medlemskab.\n\n" +
"Venlig hilsen,\n" +
"Nordvang Performance\n\n" +
"---\n" +
"(Dette er en automatisk besked)";

            try
            {
                await emailSender.SendEmailAsync(email, subject, plainBody);
                alreadyRevoked++;
                // The id is recorded only after a successful send, so failed sends are retried on
                // the next sweep. The set lives in memory, so every such user is emailed again
                // after each restart.
                _inactiveNotified.Add(user.Id);
                _logger.LogInformation(
                    "ExpiryNotificationService: revocation email sent (already-revoked user) to {Email}",
                    MaskEmail(email));
            }
            catch (Exception ex)
            {
                _logger.LogError(ex,
                    "ExpiryNotificationService: failed to send revocation email to {Email}",
                    MaskEmail(email));
            }
        }

        return (newlyRevoked, alreadyRevoked);
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Scheduling helpers
    // ─────────────────────────────────────────────────────────────────────────

    /// <summary>
    /// Computes the next local DateTime at which the daily check should fire.
    /// - If we haven't sent yet today and the current time is before 08:00 → today at 08:00.
    /// - Otherwise → tomorrow at 08:00.
    /// </summary>
    private static DateTime ComputeNextWakeUp(DateOnly? lastSentDate)
    {
        var now = DateTime.Now;
        var today = DateOnly.FromDateTime(now);
        var eightAmToday = today.ToDateTime(new TimeOnly(8, 0, 0));

        // At 07:30 with nothing sent this returns today 08:00; at 09:00 with nothing sent it
        // returns tomorrow 08:00. The second case still sends today, because the 15-minute sweep
        // wakes the loop and the due check in ExecuteAsync only tests the time of day.
        if (lastSentDate != today && now < eightAmToday)
            return eightAmToday;

        // Next day at 08:00
        return today.AddDays(1).ToDateTime(new TimeOnly(8, 0, 0));
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Data fetching
    // ─────────────────────────────────────────────────────────────────────────

    /// <summary>
    /// Fetches the list of users who are either "at risk" (expiring in ≤ AtRiskThresholdDays
    /// days) or "lapsed" (expired ≤ AtRiskThresholdDays days ago and no longer have the
    /// Member role).
    /// Uses FromSqlRaw with parameters for the date range filters.
    /// </summary>
    private async Task<(List<ExpiryNotificationRecipient> AtRisk, List<ExpiryNotificationRecipient> Lapsed)>
        FetchMembershipListsAsync(DateTime today, DateTime cutoff,
                                   CancellationToken ct)
    {
        using var scope = _scopeFactory.CreateScope();
        var db = scope.ServiceProvider.GetRequiredService<DorvoZaIdentityDbContext>();

        // String comparison works correctly because MembershipExpiry is stored as
        // "yyyy-MM-dd" and today.ToString("yyyy-MM-dd") produces the same format,
        // so lexicographic < matches chronological <.
        var todayStr  = today.ToString("yyyy-MM-dd");
        // Both bounds are inclusive. With AtRiskThresholdDays = 3 the window spans today and the
        // next three days, four dates in all. Rows with an empty personal email are left out of
        // this list only.
        var atRisk = await db.Users
            .FromSqlRaw(
                "SELECT * FROM \"AspNetUsers\" " +
                "WHERE \"MembershipExpiry\" IS NOT NULL " +
                "AND \"MembershipExpiry\" >= {0} " +
                "AND \"MembershipExpiry\" <= {1}",
                todayStr,
                cutoff.ToString("yyyy-MM-dd"))
            .Where(u => (bool)(u.PersonalEmail != ""))
            .Select(u => new ExpiryNotificationRecipient(
                u.FirstName ?? u.UserName ?? u.Email!,
                u.PersonalEmail ?? "",
                u.BrugerIde ?? "",
                u.MembershipExpiry))
            .ToListAsync(ct);

        // The lower bound is cutoff − 2 × AtRiskThresholdDays = (today + 3) − 6 = today − 3.
        // "Lapsed" therefore covers expiries from three days ago up to yesterday, and today is
        // excluded by the strict <.
        var lapsed = await db.Users
            .FromSqlRaw(
                "SELECT * FROM \"AspNetUsers\" " +
                "WHERE \"MembershipExpiry\" IS NOT NULL " +
                "AND \"MembershipExpiry\" < {0} " +
                "AND \"MembershipExpiry\" >= {1}",
                todayStr,
                cutoff.AddDays(-2 * AtRiskThresholdDays).ToString("yyyy-MM-dd"))
            .Where(u => !u.Roles.Any(r => r.RoleId == "Member"))
            .Select(u => new ExpiryNotificationRecipient(
                u.FirstName ?? u.UserName ?? u.Email!,
                u.PersonalEmail ?? "",
                u.BrugerIde ?? "",
                u.MembershipExpiry))
            .ToListAsync(ct);

        return (atRisk, lapsed);
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Email sending — raw SMTP via System.Net.Mail
    // ─────────────────────────────────────────────────────────────────────────

    /// <summary>Masks everything in an email address except the first character of the
    /// local part and the full domain, e.g. "a******@domain.com".</summary>
    private static string MaskEmail(string email)
    {
        var at = email.IndexOf('@');
        if (at <= 1) return email;
        return email[0] + new string('*', at - 1) + email[at..];
    }

    private async Task SendViaSmtpAsync(
        List<ExpiryNotificationRecipient> atRisk,
        List<ExpiryNotificationRecipient> lapsed)
    {
        var (subject, htmlBody) = BuildEmailContent(atRisk, lapsed);
        var hicMail = "staff@notify.example";
        var fromAddress = "noreply@mailer.example";

        using var client = new System.Net.Mail.SmtpClient(_smtp.Server, _smtp.Port);
        client.EnableSsl = _smtp.UseSsl;
        client.Credentials = new System.Net.NetworkCredential(_smtp.Username, _smtp.Password);

        var from = new System.Net.Mail.MailAddress(fromAddress, "DorvoZa Noreply");

        try
        {
            var msg = new System.Net.Mail.MailMessage(from, new System.Net.Mail.MailAddress(hicMail))
            {
                Subject  = subject,
                Body     = htmlBody,
                IsBodyHtml = true,
                BodyEncoding = System.Text.Encoding.UTF8,
                Priority = System.Net.Mail.MailPriority.Normal
            };
            await client.SendMailAsync(msg);
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "ExpiryNotificationService: failed to send expiry email to {Email}", MaskEmail(hicMail));
        }
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Email sending — Resend API
    // ─────────────────────────────────────────────────────────────────────────

    private async Task SendViaResendApiAsync(
        List<ExpiryNotificationRecipient> atRisk,
        List<ExpiryNotificationRecipient> lapsed)
    {
        var (subject, htmlBody) = BuildEmailContent(atRisk, lapsed);
        var from = _smtp.FromAddress;
        // The anonymous member names become the JSON keys of the request, including reply_to.
        // Renaming them changes the payload the API receives.
        var body = System.Text.Json.JsonSerializer.Serialize(new
        {
            from       = from,
            to         = new[] { "staff@notify.example" },
            subject    = subject,
            html       = htmlBody,
            reply_to   = "staff@notify.example"
        });

        using var http = new HttpClient();
        http.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", _smtp.ResendApiKey);

        var response = await http.PostAsync(
            "https://api.resend.com/emails",
            new StringContent(body, System.Text.Encoding.UTF8, "application/json"));

        // A non-success status is logged and not thrown, so the caller treats this transport as
        // sent.
        if (!response.IsSuccessStatusCode)
        {
            var errBody = await response.Content.ReadAsStringAsync();
            _logger.LogError("ExpiryNotificationService: Resend API returned {Status} for {Email} – {Error}",
                response.StatusCode, MaskEmail("staff@notify.example"), errBody);
        }
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Shared email body builder
    // ─────────────────────────────────────────────────────────────────────────

    private (string Subject, string HtmlBody) BuildEmailContent(
        List<ExpiryNotificationRecipient> atRisk,
        List<ExpiryNotificationRecipient> lapsed)
    {
        var summaryParts = new List<string>();
        if (atRisk.Count > 0)
            summaryParts.Add($"{atRisk.Count} bruger(e) udløber ≤ {AtRiskThresholdDays} dage");
        if (lapsed.Count > 0)
            summaryParts.Add($"{lapsed.Count} har udløbet i går");
        // BuildEmailContent is only called with at least one non-empty list, so summaryLine always
        // has content before the full stop.
        var summaryLine = string.Join(", ", summaryParts) + ".";

        // ExpiryDate is non-null here because both queries require MembershipExpiry IS NOT NULL.
        var memberListHtml    = BuildMemberListHtml(
            atRisk.Select(r => (r.FirstName, r.BrugerIde, r.ExpiryDate!)),
            "Der er ingen aktive brugere med medlemskab, som udløber inden for de næste 3 dage.");

        var lapsedMemberListHtml = BuildMemberListHtml(
            lapsed.Select(r => (r.FirstName, r.BrugerIde, r.ExpiryDate!)),
            "Der er ingen brugere, hvis medlemskab har lapset — alle har autopay-aktiveret.");

        // The whole lapsed section is dropped when the list is empty, so the empty-list message
        // built above for it never appears in the email.
        var lapsedPlainHtml = lapsed.Count == 0
            ? ""
            : "\n" +
              "<h4 style=\"margin-top:12px;margin-bottom:6px;color:#c62828\">Lapsede medlemmer (expired i går):</h4>" +
              lapsedMemberListHtml;

        var subject = $"DorvoZa \u2013 Medlem: {atRisk.Count} i risiko, {lapsed.Count} lapsed";

        var htmlBody =
            $"<p>Hej,</p><p>{System.Net.WebUtility.HtmlEncode(summaryLine)}</p>" +
            $"<h4 style=\"margin-top:12px;margin-bottom:6px;color:#1a6b2e\">Ingen brugere med autopay \u2013 udløber inden for 3 dage:</h4>{memberListHtml}" +
            lapsedPlainHtml +
            $@"
        <p>Hilsen</p>";

        return (subject, htmlBody);
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Shared recipient list HTML
    // ─────────────────────────────────────────────────────────────────────────

    private static string BuildMemberListHtml(IEnumerable<(string FirstName, string BrugerIde, string ExpiryDate)> items, string emptyMessage)
    {
        // The items are materialised once so the count check and the loop don't enumerate the
        // projection twice.
        var list = items.ToList();
        if (list.Count == 0)
            return $"<p>{System.Net.WebUtility.HtmlEncode(emptyMessage)}</p>";

        var sb = new System.Text.StringBuilder();
        sb.AppendLine("<div style=\"font-family:monospace;font-size:13px;\">");
        // The user id is discarded and only name and expiry are shown. Both are HTML-encoded
        // because they come from stored user data.
        foreach (var (fn, _, exp) in list)
            sb.AppendLine($"<div><strong>{System.Net.WebUtility.HtmlEncode(fn)}</strong> \u2014 {System.Net.WebUtility.HtmlEncode(exp)}</div>");
        sb.AppendLine("</div>");
        return sb.ToString();
    }

    // ─────────────────────────────────────────────────────────────────────────
    // Inner recipient record (kept inside this file — not exposed elsewhere)
    // ─────────────────────────────────────────────────────────────────────────

    private record ExpiryNotificationRecipient(
        string FirstName,
        string Email,
        string BrugerIde,
        string? ExpiryDate);
}
