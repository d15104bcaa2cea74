using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using System.Diagnostics;
using System.Security.Claims;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Security.Principal;

namespace DorvoZa.Identity;

public class SystemBrowser : IBrowser
{
    private readonly int _port;
    public AuthorizeState Req = null!;
    private HttpClient TuneupServerHttpClient { get; } = new();

    public SystemBrowser(int port = 7890)
    {
        _port = port;
    }

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        var redirectUri = $"http://localhost:{_port}/";
        var url = options.StartUrl;
        
        var codeTask = TuneupServerHttpClient.GetBbServer().StartListener(redirectUri);
        Process.Start(new ProcessStartInfo { FileName = url, UseShellExecute = true });

        var result = await codeTask;

        var response = await TuneupServerHttpClient.PostAsync("https://api.auth.example/codes", 
            new StringContent(JsonSerializer.Serialize(new { 
                code = result, 
                code_verifier = Req.CodeVerifier, 
                auth_data = System.Web.HttpUtility.ParseQueryString(new Uri(Req.StartUrl).Query)["auth_data"] 
            }), Encoding.UTF8, "application/json"), cancellationToken);

        var dto = await response.Content.ReadFromJsonAsync<TokenResponseDTO>(cancellationToken) 
                  ?? throw new InvalidOperationException("Token exchange failed.");

        var claims = new System.IdentityModel.Tokens.Jwt.JwtSecurityTokenHandler().ReadToken(dto.IdToken) as System.IdentityModel.Tokens.Jwt.JwtSecurityToken 
                     ?? throw new InvalidOperationException("Invalid ID Token.");

        var identity = new ClaimsIdentity(claims.Claims, "oidc");
        var user = new ClaimsPrincipal(identity);

        FoundationTelemetry.Track("user_login", ("user_name", user.Identity?.Name), ("user_id", user.FindFirst("email")?.Value ?? ""));

        return new BrowserResult { Response = $"{redirectUri}?code={result}" };
    }
}
