using System.Text;

using DorvoZa.Util;

using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace DorvoZa.Identity;

public class ProtectedCallback() {
	public async Task Launch(Func<Uri, Task<(bool hasResult, string? html, string? origin)>> onRequest) {
		WebApplicationBuilder builder = WebApplication.CreateBuilder();
		builder.WebHost.UseUrls("http://127.0.0.1:31961");
		builder.Logging.SetMinimumLevel(LogLevel.None);
		WebApplication app = builder.Build();
		_ = app.MapGet("/", async http => {
			string[] parts = http.Request.QueryString.Value![1..].Split('&');	// remove ?
			string? form = ContentExtension.Bytes.TryGetValue("prefix2", out byte[]? ss) ? Encoding.UTF8.GetString(ss) : null;
			string url = $"{http.Request.Scheme}://{http.Request.Host}/?{form}";
			foreach (string part in parts) {
				if (string.IsNullOrEmpty(part)) {
					continue;
				}
				int split = part.IndexOf('=');
				if (split == -1) {
					url += $"&{part}";
				} else {
					url += $"&{part[..split]}={Uri.EscapeDataString(part[(split + 1)..])}";
				}
			}
			Uri uri = new(url);
			(bool hasResult, string? html, string? origin) = await onRequest(uri);
			if (hasResult) {
				http.Response.ContentType = "text/html; charset=utf-8";
				if (origin is not null) {
					http.Response.Headers.AccessControlAllowOrigin = origin;
				}
				await http.Response.WriteAsync(html!);
			} else {
				http.Response.StatusCode = 500;
			}
			_ = app.StopAsync();
		});
		await app.StartAsync();
		await app.WaitForShutdownAsync();
	}
}
