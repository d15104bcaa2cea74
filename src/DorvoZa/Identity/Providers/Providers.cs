using DorvoZa.Identity.Options;
using Microsoft.Extensions.Options;

// ==========================================================================
// Provider abstractions: email, SMS (Twilio), and external login.
// These allow swapping implementations without changing the login logic.
// ==========================================================================

namespace DorvoZa.Identity.Providers;

// --- Email ---

public interface IEmailProvider
{
    /// <summary>Send a login OTP via email. Only 6-digit codes may be delivered by email.</summary>
    Task SendOtpAsync(string toEmail, string code, int ttlSeconds, CancellationToken ct = default);
}

public class LoggingEmailProvider : IEmailProvider
{
    private readonly ILogger<LoggingEmailProvider> _log;

    public LoggingEmailProvider(ILogger<LoggingEmailProvider> log) => _log = log;

    public Task SendOtpAsync(string toEmail, string code, int ttlSeconds, CancellationToken ct = default)
    {
        // Log-only implementation for local development when no SMTP is configured.
        _log.LogInformation("[DEV EMAIL OTP] To={Email} Code={Code} TTLSeconds={Ttl}", toEmail, code, ttlSeconds);
        return Task.CompletedTask;
    }
}

// --- SMS (Twilio) ---

public interface ISmsProvider
{
    /// <summary>Send a login OTP via SMS. Only 6-digit codes may be delivered by SMS.</summary>
    Task SendOtpAsync(string toPhone, string code, int ttlSeconds, CancellationToken ct = default);
}

/// <summary>
/// Writes the code to the log instead of sending it, so it must not be registered where logs are
/// visible beyond local development.
/// </summary>
public class LoggingSmsProvider : ISmsProvider
{
    private readonly ILogger<LoggingSmsProvider> _log;

    public LoggingSmsProvider(ILogger<LoggingSmsProvider> log) => _log = log;

    public Task SendOtpAsync(string toPhone, string code, int ttlSeconds, CancellationToken ct = default)
    {
        _log.LogInformation("[DEV SMS OTP] To={Phone} Code={Code} TTLSeconds={Ttl}", toPhone, code, ttlSeconds);
        return Task.CompletedTask;
    }
}

/// <summary>
/// Sends the OTP as a single form-encoded POST to the hosted messaging REST API, authenticated with
/// Basic credentials built from the account id and token.
/// </summary>
public class TwilioSmsProvider : ISmsProvider
{
    private readonly TwilioOptions _opt;
    private readonly IHttpClientFactory _http;
    private readonly ILogger<TwilioSmsProvider> _log;

    public TwilioSmsProvider(IOptions<TwilioOptions> opt, IHttpClientFactory http, ILogger<TwilioSmsProvider> log)
    {
        _opt = opt.Value;
        _http = http;
        _log = log;
    }

    public async Task SendOtpAsync(string toPhone, string code, int ttlSeconds, CancellationToken ct = default)
    {
        // Checked before any HTTP work so a missing configuration fails fast with a clear error
        // instead of a 401 from the remote API.
        if (string.IsNullOrWhiteSpace(_opt.AccountSid) || string.IsNullOrWhiteSpace(_opt.AuthToken))
        {
            _log.LogError("Twilio is not configured (AccountSid/AuthToken missing).");
            throw new InvalidOperationException("SMS provider not configured.");
        }

        // The default client comes from the factory so handler lifetimes are pooled and DNS
        // changes are picked up across calls.
        var client = _http.CreateClient();
        // We avoid pulling in the Twilio SDK just for this; a single REST call is sufficient.
        var auth = Convert.ToBase64String(
            System.Text.Encoding.ASCII.GetBytes($"{_opt.AccountSid}:{_opt.AuthToken}"));
        // The header is set on this client instance only; each call creates a fresh client from
        // the factory, so the credentials do not leak into other named clients.
        client.DefaultRequestHeaders.Authorization =
            new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", auth);

        // Each value is percent-escaped separately because a '+' in an E.164 number or spaces in
        // the message would otherwise be read as form syntax.
        var body = $"To={Uri.EscapeDataString(toPhone)}&From={Uri.EscapeDataString(_opt.FromNumber)}&Body={Uri.EscapeDataString($"Your DorvoZa code is {code}. It expires in {ttlSeconds} seconds.")}";
        var url = $"{_opt.ApiBaseUrl}/2010-04-01/Accounts/{_opt.AccountSid}/Messages.json";

        var resp = await client.PostAsync(url, new StringContent(body, System.Text.Encoding.UTF8, "application/x-www-form-urlencoded"), ct);
        // A non-success status is turned into an exception so the caller can tell the code was not
        // delivered; the response body is not read or logged.
        if (!resp.IsSuccessStatusCode)
        {
            _log.LogError("Twilio SMS failed: {Status}", resp.StatusCode);
            throw new InvalidOperationException($"Twilio failure: {resp.StatusCode}");
        }
    }
}

// --- External login (Google/Microsoft/Apple) ---

public interface IExternalLoginProvider
{
    /// <summary>Validate an ID token from the platform's native sign-in SDK.</summary>
    Task<ExternalTokenValidationResult?> ValidateNativeTokenAsync(ExternalLoginType type, string idToken, CancellationToken ct = default);

    /// <summary>Validate OIDC tokens obtained from a desktop system-browser flow (if used).</summary>
    Task<ExternalTokenValidationResult?> ValidateWebTokenAsync(ExternalLoginType type, string idToken, CancellationToken ct = default);
}

public class NativeTokenValidationProviders: IExternalLoginProvider
{
    /// <summary>
    /// Returning null means the token was not accepted; callers must treat null as a failed
    /// sign-in.
    /// </summary>
    public async Task<ExternalTokenValidationResult?> ValidateNativeTokenAsync(ExternalLoginType type, string idToken, CancellationToken ct = default)
    {
        return null;
    }

    public async Task<ExternalTokenValidationResult?> ValidateWebTokenAsync(ExternalLoginType type, string idToken, CancellationToken ct = default)
    {
        return null;
    }
}

/// <summary>
/// Subject is the only field guaranteed non-null and is the key to link an external account.
/// </summary>
public record ExternalTokenValidationResult(
    string Subject, // Provider-stable user ID (sub or unique object id).
    string? Email,
    string? TenantId); // Microsoft tenant, if applicable.
