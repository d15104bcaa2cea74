using System.Net;
using System.Net.Http.Headers;
using System.Security.Claims;
using System.Text;
using DorvoZa.Identity.Components.Pages.Administration;
using DorvoZa.Identity.Features.Administration.Application;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging.Abstractions;

namespace DorvoZa.Identity.Tests;

/// <summary>The Blazor sign-on components (App, Routes, MainLayout, the partner-accounts page) as the broker maps them.</summary>
[Collection("broker")]
public class BlazorSignOnTests(ProviderFixture provider)
{
    [Fact]
    public async Task Partner_accounts_page_is_mapped_behind_the_PartnerOrOversight_policy()
    {
        await using var broker = await Broker.StartAsync(provider);

        Assert.Equal(HttpStatusCode.Unauthorized, (await broker.Http.GetAsync("/administration/partners")).StatusCode);

        // A provider token without the "roles" scope carries no Partner or Oversight role.
        using var signedIn = new HttpRequestMessage(HttpMethod.Get, "/administration/partners");
        signedIn.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await ProviderTokens.GetAsync(provider.Authority, "openid"));
        Assert.Equal(HttpStatusCode.Forbidden, (await broker.Http.SendAsync(signedIn)).StatusCode);

        // With it the token's "role": "Partner" opens the page, which reports the administration API it cannot reach.
        using var partner = new HttpRequestMessage(HttpMethod.Get, "/administration/partners");
        partner.Headers.Authorization = new AuthenticationHeaderValue("Bearer", await ProviderTokens.GetAsync(provider.Authority, "openid roles"));
        var page = await broker.Http.SendAsync(partner);
        Assert.Equal(HttpStatusCode.OK, page.StatusCode);
        Assert.Contains("Partner accounts could not be loaded", await page.Content.ReadAsStringAsync());

        // The App shell's script for the interactive server render mode.
        var script = await broker.Http.GetAsync("/_framework/blazor.web.js");
        Assert.Equal(HttpStatusCode.OK, script.StatusCode);
    }

    // ---- the page's own rendering, over an administration API answered here ----

    sealed class AdministrationApi(HttpStatusCode status, string json) : HttpMessageHandler
    {
        public List<string> Requests { get; } = new();
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken ct)
        {
            Requests.Add($"{request.Method} {request.RequestUri!.PathAndQuery}");
            return Task.FromResult(new HttpResponseMessage(status) { Content = new StringContent(json, Encoding.UTF8, "application/json") });
        }
    }

    const string ThreeAccounts = """
        [
          {"id":"p1","anchorProgram":"Alpha","contactEmail":"a@p.test","contactName":"Al","accountStatus":0,"createdAt":"2024-01-02T00:00:00Z"},
          {"id":"p2","anchorProgram":"Beta","contactEmail":"b@p.test","contactName":"Bo","accountStatus":1,"createdAt":"2024-02-03T00:00:00Z"},
          {"id":"p3","anchorProgram":"Gamma","contactEmail":"g@p.test","contactName":"Ga","accountStatus":2,"createdAt":"2024-03-04T00:00:00Z"}
        ]
        """;

    static async Task<string> RenderAsync(AdministrationApi api, params string[] roles)
    {
        var services = new ServiceCollection().AddLogging()
            .AddScoped(_ => new HttpClient(api) { BaseAddress = new Uri("http://127.0.0.1/") })
            .BuildServiceProvider();
        await using var renderer = new HtmlRenderer(services, NullLoggerFactory.Instance);
        var user = new ClaimsPrincipal(new ClaimsIdentity(roles.Select(r => new Claim(ClaimTypes.Role, r)), "test"));
        return await renderer.Dispatcher.InvokeAsync(async () =>
        {
            var output = await renderer.RenderComponentAsync<CascadingValue<Task<AuthenticationState>>>(ParameterView.FromDictionary(new Dictionary<string, object?>
            {
                ["Value"] = Task.FromResult(new AuthenticationState(user)),
                ["ChildContent"] = (RenderFragment)(b => { b.OpenComponent<Partners>(0); b.CloseComponent(); }),
            }));
            return output.ToHtmlString();
        });
    }

    [Fact]
    public async Task Page_lists_partner_accounts_with_actions_by_status()
    {
        var api = new AdministrationApi(HttpStatusCode.OK, ThreeAccounts);
        var html = await RenderAsync(api, AdministrationRoles.Partner);

        Assert.Equal(["GET /api/administration/partners?scope=om-only"], api.Requests);
        Assert.Contains("3 of 3", html);
        foreach (var program in new[] { "Alpha", "Beta", "Gamma" }) Assert.Contains($"<td>{program}</td>", html);
        Assert.Equal(1, Count(html, "adm-status-badge--active"));
        Assert.Equal(1, Count(html, ">Deactivate</button>"));   // Alpha (active)
        Assert.Equal(1, Count(html, ">Reactivate</button>"));   // Beta (inactive)
        Assert.Equal(2, Count(html, ">Edit</button>"));         // not Gamma (archived)
        Assert.Equal(2, Count(html, ">Archive</button>"));
        Assert.Contains("adm-status-badge--archived", html);
        Assert.DoesNotContain("Current visibility", html);      // partners see no scope switch
    }

    [Fact]
    public async Task Oversight_users_see_the_scope_switch()
    {
        var html = await RenderAsync(new AdministrationApi(HttpStatusCode.OK, "[]"), AdministrationRoles.Oversight);
        Assert.Contains("Current visibility", html);
        Assert.Contains("OM only", html);
        Assert.Contains("Change to All Partners", html);
        Assert.Contains("No partner accounts found.", html);
    }

    [Fact]
    public async Task Page_reports_an_administration_api_that_fails()
    {
        var html = await RenderAsync(new AdministrationApi(HttpStatusCode.NotFound, "{}"), AdministrationRoles.Partner);
        Assert.Contains("Partner accounts could not be loaded", html);
        Assert.Contains("adm-alert--error", html);
        Assert.Contains("0 of 0", html);
    }

    static int Count(string text, string part)
    {
        var n = 0;
        for (var i = text.IndexOf(part, StringComparison.Ordinal); i >= 0; i = text.IndexOf(part, i + 1, StringComparison.Ordinal)) n++;
        return n;
    }
}
