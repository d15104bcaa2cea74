using System.Globalization;
using System.Net;
using System.Text;
using DorvoZa.Identity.Extensions;
using DorvoZa.Identity.Options;
using DorvoZa.Identity.Providers;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Localization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using Microsoft.Extensions.Options;

namespace DorvoZa.Identity.Tests;

/// <summary>
/// The admin web shell's request localisation (en, th, en-*) and its OTP / external-login providers,
/// through their public calls; the SMS provider talks to a messaging API played on 127.0.0.1.
/// </summary>
public class AdminWebShellTests
{
    /// <summary>The culture the request-localisation middleware, set up by ConfigureLocalizationOptions, gives a request.</summary>
    static async Task<string> CultureForAsync(string query, string? acceptLanguage)
    {
        var builder = WebApplication.CreateBuilder();
        builder.ConfigureLocalizationOptions();
        await using var app = builder.Build();
        var options = app.Services.GetRequiredService<IOptions<RequestLocalizationOptions>>();
        var culture = "";
        var middleware = new RequestLocalizationMiddleware(_ => { culture = CultureInfo.CurrentCulture.Name; return Task.CompletedTask; }, options, NullLoggerFactory.Instance);
        var ctx = new DefaultHttpContext();
        ctx.Request.QueryString = new QueryString(query);
        if (acceptLanguage is not null) ctx.Request.Headers.AcceptLanguage = acceptLanguage;
        await middleware.Invoke(ctx);
        return culture;
    }

    [Fact]
    public async Task Localisation_query_string_wins_over_accept_language_and_unknown_cultures_fall_back()
    {
        Assert.Equal("th", await CultureForAsync("?culture=th", "en-GB"));
        Assert.Equal("en-GB", await CultureForAsync("", "en-GB"));
        Assert.Equal("en", await CultureForAsync("?culture=fr", "de-DE"));
    }

    /// <summary>Plays the messaging REST API: records each request and answers with the given status.</summary>
    static LocalHttpServer MessagingApi(HttpStatusCode status) => new((ctx, _) => LocalHttpServer.Reply(ctx, (int)status));

    static TwilioSmsProvider Sms(TwilioOptions options) =>
        new(Microsoft.Extensions.Options.Options.Create(options),
            new ServiceCollection().AddHttpClient().BuildServiceProvider().GetRequiredService<IHttpClientFactory>(),
            NullLogger<TwilioSmsProvider>.Instance);

    [Fact]
    public async Task Sms_otp_is_posted_as_a_form_with_basic_credentials()
    {
        using var api = MessagingApi(HttpStatusCode.Created);
        await Sms(new TwilioOptions { AccountSid = "AC123", AuthToken = "tok", FromNumber = "+15550001", ApiBaseUrl = api.Url.TrimEnd('/') })
            .SendOtpAsync("+66 81 234 5678", "123456", 300);

        var (path, headers, body) = Assert.Single(api.Requests);
        Assert.Equal("/2010-04-01/Accounts/AC123/Messages.json", path);
        Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("AC123:tok")), headers["Authorization"]);
        var form = Microsoft.AspNetCore.WebUtilities.QueryHelpers.ParseQuery(body);
        Assert.Equal("+66 81 234 5678", form["To"]);
        Assert.Equal("+15550001", form["From"]);
        Assert.Equal("Your DorvoZa code is 123456. It expires in 300 seconds.", form["Body"]);
    }

    [Fact]
    public async Task Sms_fails_without_credentials_before_any_request_and_on_a_refused_request()
    {
        using var api = MessagingApi(HttpStatusCode.Unauthorized);
        await Assert.ThrowsAsync<InvalidOperationException>(() =>
            Sms(new TwilioOptions { AccountSid = "AC123", ApiBaseUrl = api.Url.TrimEnd('/') }).SendOtpAsync("+15550002", "123456", 60));
        Assert.Empty(api.Requests);

        var refused = await Assert.ThrowsAsync<InvalidOperationException>(() =>
            Sms(new TwilioOptions { AccountSid = "AC123", AuthToken = "wrong", ApiBaseUrl = api.Url.TrimEnd('/') }).SendOtpAsync("+15550002", "123456", 60));
        Assert.Contains("Unauthorized", refused.Message);
        Assert.Single(api.Requests);
    }

    sealed class ListLogger<T> : ILogger<T>
    {
        public List<string> Lines { get; } = [];
        public IDisposable? BeginScope<TState>(TState state) where TState : notnull => null;
        public bool IsEnabled(LogLevel logLevel) => true;
        public void Log<TState>(LogLevel logLevel, EventId eventId, TState state, Exception? exception, Func<TState, Exception?, string> formatter) => Lines.Add(formatter(state, exception));
    }

    [Fact]
    public async Task Email_otp_is_written_to_the_log_for_local_development()
    {
        var log = new ListLogger<LoggingEmailProvider>();
        await new LoggingEmailProvider(log).SendOtpAsync("user@example.test", "654321", 120);
        Assert.Contains(log.Lines, l => l.Contains("user@example.test") && l.Contains("654321") && l.Contains("120"));
    }

    [Fact]
    public async Task External_login_tokens_are_not_accepted()
    {
        IExternalLoginProvider provider = new NativeTokenValidationProviders();
        Assert.Null(await provider.ValidateNativeTokenAsync(ExternalLoginType.Google, "eyJhbGciOiJub25lIn0.eyJzdWIiOiJ4In0."));
        Assert.Null(await provider.ValidateWebTokenAsync(ExternalLoginType.Microsoft, "eyJhbGciOiJub25lIn0.eyJzdWIiOiJ4In0."));
    }
}
