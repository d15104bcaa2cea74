using DorvoZa.Identity.UI.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Options;

namespace DorvoZa.Identity.Redirects;

public interface IRedirectService
{
    /// <summary>
    /// Decides how a user is sent on to a client: a <see cref="RedirectView"/> (the user confirms first) or a
    /// redirect straight to the client's target.
    /// </summary>
    Task<IResult> HandleRedirectAsync(string context, string clientId, string userName);
}

/// <summary>
/// Clients a user is sent to (Redirects:Clients) and subjects refused per context (Redirects:DeniedSubjects).
/// </summary>
public class RedirectSettings
{
    public List<RedirectClient> Clients { get; set; } = new();
    public Dictionary<string, List<string>> DeniedSubjects { get; set; } = new();
}

public class RedirectClient
{
    public string ClientId { get; set; } = "";
    public string? ClientName { get; set; }
    public string? TargetUrl { get; set; }
    /// <summary>A trusted client is redirected to without a confirm page.</summary>
    public bool Trusted { get; set; }
}

/// <summary>The outcome of an access check: allowed, or refused with a reason and the view to show.</summary>
public class RedirectAccess
{
    public bool Allowed { get; set; }
    public IResult? DefaultView { get; set; }
    public string? Reason { get; set; }
}

/// <summary>The confirm page for a redirect to a client; executed on its own it renders that page.</summary>
public class RedirectView : IResult
{
    public string? ClientId { get; set; }
    public string? ClientName { get; set; }
    public string? TargetUrl { get; set; }
    public string? UserEmail { get; set; }
    public string? Type { get; set; }
    public string? AppName { get; set; }
    public string? SubscriptionId { get; set; }
    public string? OverrideStatus { get; set; }

    public Task ExecuteAsync(HttpContext httpContext) =>
        Results.Extensions.RazorComponentResult<Pages.RedirectLanding.RedirectConfirm>(new Pages.RedirectLanding.RedirectConfirmViewModel
        {
            ClientId = ClientId, ClientName = ClientName, TargetUrl = TargetUrl, UserEmail = UserEmail
        }).ExecuteAsync(httpContext);
}

public class RedirectService : IRedirectService
{
    private readonly IOptions<RedirectSettings> _settings;

    public RedirectService(IOptions<RedirectSettings> settings) => _settings = settings;

    public Task<IResult> HandleRedirectAsync(string context, string clientId, string userName)
    {
        var client = _settings.Value.Clients.FirstOrDefault(c => c.ClientId == clientId);
        IResult result = client is { Trusted: true }
            ? Results.Redirect(client.TargetUrl ?? "/")
            : new RedirectView { ClientId = clientId, ClientName = client?.ClientName, TargetUrl = client?.TargetUrl, UserEmail = userName };
        return Task.FromResult(result);
    }

    public Task<RedirectAccess> CheckUserAccessAsync(string context, string subjectId)
    {
        var denied = _settings.Value.DeniedSubjects.TryGetValue(context, out var subjects) && subjects.Contains(subjectId);
        return Task.FromResult(denied
            ? new RedirectAccess { Allowed = false, Reason = $"This account may not use {context}." }
            : new RedirectAccess { Allowed = true });
    }
}
