using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Text;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.IdentityModel.Tokens;

using DorvoZa.Util;

namespace DorvoZa.Identity;

public class VerifyToken(bool useMd5Anyway = false) {
	public async Task Launch(Func<HttpContext, bool, Task> wrapper) {
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.WebHost.UseUrls("http://127.0.0.1:31961");
		WebApplication app = builder.Build();
		_ = app.Map("/", async http => {
			(bool a, bool b) = (ContentExtension.Bytes.ContainsKey("token"), ContentExtension.Bytes.ContainsKey("editor"));
			if (http.Request.Scheme == "http" && a && http.Request.Headers.Origin == "https://login.microsoftonline.com") {
				http.Response.Headers.AccessControlAllowOrigin = "https://login.microsoftonline.com";
			} else if (http.Request.Scheme == "https" && ((a && http.Request.Headers.Origin == "https://login.live.com") || (b && http.Request.Headers.Origin == $"https://{http.Request.Host}"))) {
				http.Response.Headers.AccessControlAllowOrigin = http.Request.Headers.Origin.Single();
			} else if (useMd5Anyway && http.Request.Method == "POST") {
				try {
					JwtSecurityTokenHandler handler = new();
					ClaimsPrincipal principal = handler.ValidateToken(Encoding.UTF8.GetString(ContentExtension.Bytes["token"]), new TokenValidationParameters {
						ValidateIssuerSigningKey = true,
						IssuerSigningKey = new SymmetricSecurityKey("JWT_SIGNING_KEY_PLACEHOLDER"u8.ToArray()),
						ValidateIssuer = false,
						ValidateAudience = false,
						ValidateLifetime = false
					}, out _);
					if (principal.FindFirstValue("name") != "local") {
						http.Response.StatusCode = 403;
						return;
					} else if (principal.FindFirstValue("bb-etag") != ContentExtension.Base32(Convert.ToBase64String(System.Security.Cryptography.MD5.HashData([.. ContentExtension.Bytes["bytes"], .. ContentExtension.Bytes["content"]])))) {
						http.Response.StatusCode = 400;
						return;
					}
				} catch {
					http.Response.StatusCode = 403;
					return;
				}
			} else {
				http.Response.StatusCode = 403;
				return;
			}
			if (b) {
				ContentExtension content = new(ContentExtension.Bytes["bytes"], ContentExtension.Bytes["content"]);
				try {
					http.Response.ContentType = "application/json; charset=utf-8";
					await wrapper(http, true);
				} catch (Exception e) {
					http.Response.StatusCode = 400;
					await http.Response.WriteAsJsonAsync(new {
						e.Message,
						e.StackTrace
					});
				}
				content.Dispose();
				GC.Collect(3, GCCollectionMode.Forced, true, true);
			} else {
				await wrapper(http, false);
			}
		});
		await app.StartAsync();
	}
}
