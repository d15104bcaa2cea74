/*
 * Handles the command-line token workflow of the identity program and keeps OAuth tokens on disk
 * between runs. Main first passes its arguments to HandleConsoleCommands: --access-token reads the
 * stored token JSON, tries a refresh-token exchange through an OidcClient and prints an access
 * token, --logout opens the provider's logout URL with the saved id token hint before calling
 * RunLogout, and --login starts the web server. TokenStorage owns the per-user files that
 * GetAccessTokenAsync and TokenRefresher both read, and MemoryBrowser finishes the client's
 * browser step by answering one local HTTP callback.
 */
using System.Diagnostics;
using System.Text.Json;
using DorvoZa.AppIdProvider;
using DorvoZa.Common;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Duende.IdentityModel.OidcClient.Results;
using Duende.IdentityModel.OidcClient.Results.Navigation;
using Duende.IdentityModel.OidcClient.Transport;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity;

public partial class Program
{
	/// <summary>
	/// Groups the file paths and helpers for the token JSON and the id token hint, both kept in one
	/// per-user application data folder.
	/// </summary>
	private static class TokenStorage
	{
		/// <summary>
		/// Resolves per user, so each OS account has its own token files.
		/// </summary>
		private static readonly string StorageDir = Path.Combine(
			Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
			"DorvoZa",
			"Identity"
		);
		public static readonly string TokenPath = Path.Combine(StorageDir, "tokens.json");
		public static readonly string IdTokenHintPath = Path.Combine(StorageDir, "idtoken.hint");

		/// <summary>
		/// Returns 0 without touching disk when the JSON is blank, and returns 1 once a write has
		/// been attempted; exceptions are only written to the debug output, never rethrown.
		/// </summary>
		public static async Task<int> SaveTokensAsync(string jsonTokens)
		{
			if (string.IsNullOrWhiteSpace(jsonTokens))
				return 0;

			try
			{
				// Creates the folder on first save, because the temporary file cannot be written
				// otherwise.
				System.IO.Directory.CreateDirectory(StorageDir);

				// Write atomically: write to temporary file then move over the target
				var tmpPath = TokenPath + ".tmp";
				await System.IO.File.WriteAllTextAsync(tmpPath, jsonTokens);

				// Ensure the file is not world-readable on Unix-like systems
				try
				{
					// Permissions are narrowed on the temporary file before the move, so the final
					// tokens.json already carries owner-only read and write when it appears; a
					// failure here is ignored and the move still happens.
					if (!OperatingSystem.IsWindows())
					{
						System.IO.File.SetUnixFileMode(tmpPath, UnixFileMode.UserRead | UnixFileMode.UserWrite);
					}
				}
				catch { }

				// Overwrite is true, so an existing tokens.json is replaced instead of making the
				// move throw.
				System.IO.File.Move(tmpPath, TokenPath, true);

				return 1;
			}
			catch (Exception ex)
			{
				Debug.WriteLine($"Error saving tokens: {ex.Message}");
				return 1;
			}
		}

		public static async Task SaveIdTokenHintAsync(string? idToken)
		{
			// A blank token leaves any earlier hint file as it was.
			if (string.IsNullOrWhiteSpace(idToken))
				return;

			System.IO.Directory.CreateDirectory(StorageDir);
			await System.IO.File.WriteAllTextAsync(IdTokenHintPath, idToken);
		}

		public static string? LoadIdTokenHint()
		{
			if (!System.IO.File.Exists(IdTokenHintPath))
				return null;
			// Returns the file text untrimmed, unlike the token JSON loader, which trims.
			return System.IO.File.ReadAllText(IdTokenHintPath);
		}

		public static async Task<string?> TryLoadJsonTokensAsync()
		{
			if (!System.IO.File.Exists(TokenPath))
				return null;
			// Null means no file; an existing but empty file gives an empty string, which the
			// callers' deserialization then has to handle.
			return (await System.IO.File.ReadAllTextAsync(TokenPath)).Trim();
		}
	}

	private static class TokenRefresher
	{
		/// <summary>
		/// Returns a new access token only when the stored JSON holds a refresh token and the
		/// provider answers without error; every other outcome returns null, and only a successful
		/// refresh rewrites tokens.json.
		/// </summary>
		public static async Task<string?> TryRefreshAccessTokenAsync()
		{
			var json = await TokenStorage.TryLoadJsonTokensAsync();
			if (json == null)
				return null;

			// The timing covers deserialization, the network exchange and the save, as reported on
			// stderr below.
			var watch = Stopwatch.StartNew();
			var tokens = JsonSerializer.Deserialize<RefreshableTokenResult>(json);

			if (tokens?.RefreshToken == null)
				return null;

			// MemoryBrowser is attached although a refresh grant does not open a browser; the
			// redirect URI is built from the web server's port.
			var oidcOptions = new OidcClientOptions
			{
				Authority = "https://login.microsoftonline.com/consumers/v2.0",
				ClientId = (Program.IsDevelopment
					? "<dev-client-id>"
					: "<client-id>"),
				Scope = "openid profile email offline_access",
				RedirectUri = $"http://localhost:{WebServer.Port}",
				Browser = new MemoryBrowser(),
				FilterClaims = false,
				LoadProfile = false
			};

			var client = new OidcClient(oidcOptions);
			var result = await client.RefreshTokenAsync(tokens.RefreshToken);

			if (result.IsError)
			{
				Console.Error.WriteLine($"Token refresh error: {result.Error}");
				return null;
			}

			if (string.IsNullOrWhiteSpace(result.AccessToken))
				return null;

			// Stores the new refresh, access and identity tokens but carries the earlier Profile
			// over unchanged, because the refresh result does not supply one.
			await TokenStorage.SaveTokensAsync(JsonSerializer.Serialize(new RefreshableTokenResult(result.RefreshToken, result.AccessToken, result.IdentityToken, tokens.Profile)));
			watch.Stop();
			Console.Error.WriteLine($"Token refresh and saved in {watch.ElapsedMilliseconds}ms");
			return result.AccessToken;
		}
	}

	/// <summary>
	/// Satisfies the client's browser interface by waiting for the redirect on a local listener
	/// instead of reading a browser's address bar.
	/// </summary>
	private sealed class MemoryBrowser : IBrowser
	{
		public Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken ct = default)
		{
			// The returned task completes only after a request has been answered, so the client
			// waits until the redirect reaches the listener.
			var tcs = new TaskCompletionSource<BrowserResult>();
			var listener = new HttpListener(options.EndUrl);
			listener.HandleRequestAsync(
				async context =>
				{
					// Appends the callback path and query to the redirect address so the client can read
					// the code and state from the returned response string.
					var url = options.EndUrl.TrimEnd('/') + context.Request.RawUrl;

					// Show a confirmation page to the user
					var redirectHtml = @"<!DOCTYPE html>
<html lang=""en"">
<head>
	<meta charset=""utf-8"">
	<meta name=""viewport"" content=""width=device-width, initial-scale=1"">
	<title>Úspešné overenie - Overilka</title>
	<style>
		:root {
			--bg: #0b0d17;
			--accent: #ff9b21;
		}
		* { box-sizing: border-box; }
		html,body { height: 100%; margin: 0; }
		body {
			background: radial-gradient(1200px 800px at 20% -10%, #111827 0%, transparent 40%),
						radial-gradient(900px 600px at 120% 10%, #0f172a 0%, transparent 45%),
						linear-gradient(180deg, #0b0d17 0%, #0b0d17 100%);
			color: #e6e8f2;
			font: 16px/1.5 system-ui, -apple-system, Segoe UI, Roboto, Ubuntu, Cantarell, Noto Sans, Helvetica, Arial, Apple Color Emoji, Segoe UI Emoji, Segoe UI Symbol;
		}
		.wrap {
			min-height: 100%;
			display: grid;
			place-items: center;
			padding: 2rem;
			margin: 0rem;
		}
		.card {
			background: linear-gradient(180deg, rgba(255,255,255,0.04), rgba(255,255,255,0.02));
			border: 1px solid rgba(255,255,255,0.08);
			border-radius: 16px;
			padding: 28px;
			max-width: 560px;
			width: 100%;
			box-shadow: 0 10px 30px rgba(0,0,0,0.35), inset 0 1px 0 rgba(255,255,255,0.06);
			backdrop-filter: blur(6px);
		}
		.brand {
			display: flex; gap: 12px; align-items: center; color: var(--accent); margin-bottom: 16px;
		}
		.badge {
			width: 34px; height: 34px; border-radius: 10px; background: var(--accent); display: inline-grid; place-items: center; color: #1b1200; font-weight: 800;
		}
		h1 { font-size: clamp(1.4rem, 3vw, 1.9rem); margin: 0.25rem 0 0.5rem; display: inline;}
		p { margin: 0.25rem 0; color: #b9bfd6; }
		.footer { margin-top: 1rem; font-size: 0.9rem; color: #8a90aa; }
	</style>
</head>
<body>
	<div class=""wrap"">
		<section class=""card"">
			<div class=""brand""><span class=""badge"">UAT</span><span>Overila</span></div>
			<h1>✅ Prihlásenie bolo úspešné!</h1>
			<p>Môžete zavrieť toto okno a vrátiť sa do aplikácie.</p>
		</section>
	</div>
</body>
</html>";

					// Content length is taken from the UTF-8 byte count, not the string length,
					// because the page contains non-ASCII characters.
					context.Response.ContentType = "text/html; charset=utf-8";
					var redirectBuffer = System.Text.Encoding.UTF8.GetBytes(redirectHtml);
					context.Response.ContentLength64 = redirectBuffer.Length;
					await context.Response.OutputStream.WriteAsync(
						redirectBuffer,
						0,
						redirectBuffer.Length
					);
					context.Response.Close();
					tcs.SetResult(new BrowserResult { ResultType = BrowserResultType.Success, Response = url });
				}
			);

			return tcs.Task;
		}
	}

	/// <summary>
	/// Writes the access token to stdout inside a boxed banner.
	/// </summary>
	private static void SaveSuccessModal(string accessToken)
	{
		Console.WriteLine(" ");
		Console.WriteLine("╔════════════════════════════════════════╗");
		Console.WriteLine("║   DorvoZa Web Server - Login Success   ║");
		Console.WriteLine("╚════════════════════════════════════════╝");
		Console.WriteLine(" ");
		Console.WriteLine("Access Token:");
		Console.WriteLine(accessToken);
		Console.WriteLine(" ");
		Console.WriteLine("You can close this window and return to the application.");
		Console.WriteLine("The webserver will now close.");
		Console.WriteLine(" ");
	}

	/// <summary>
	/// Refreshes only when the stored JSON already holds a non-blank access token, and falls back
	/// to that stored token when the refresh yields nothing; with stored A and refresh result B it
	/// returns B, and with a failed refresh it returns A. Any exception, such as malformed JSON,
	/// ends in null.
	/// </summary>
	private static async Task<string?> GetAccessTokenAsync()
	{
		var json = await TokenStorage.TryLoadJsonTokensAsync();
		if (json != null)
		{
			try
			{
				var tokens = JsonSerializer.Deserialize<RefreshableTokenResult>(json);
				if (tokens != null && !string.IsNullOrWhiteSpace(tokens.AccessToken))
				{
					// Try refreshing the access token if possible
					var refreshed = await Task.Run(() => TokenRefresher.TryRefreshAccessTokenAsync());

					if (!string.IsNullOrWhiteSpace(refreshed))
					{
						return refreshed;
					}
					
					return tokens.AccessToken;
				}
			}
			catch { }
		}
		return null;
	}
	
	public static bool HandleConsoleCommands(string?[] args)
	{
		// Handle --access-token: refresh (if possible) then output to stdout
	if (args.Length > 0 && args[0] == "--access-token")
	{
		var tokenWatch = Stopwatch.StartNew();
		// The dev flag counts only as the second argument, as in --access-token --dev.
		Program.IsDevelopment = args.Length > 1 && args[1] == "--dev";
		var accessToken = GetAccessTokenAsync().GetAwaiter().GetResult();

		if (!string.IsNullOrWhiteSpace(accessToken))
		{
			Console.WriteLine(accessToken);
			tokenWatch.Stop();
			Console.Error.WriteLine($"Access token retrieved in {tokenWatch.ElapsedMilliseconds}ms");
			return true;
		}
		Console.Error.WriteLine("No valid access token available.");
		// Exiting here keeps a failed lookup from falling through to the other commands.
		Environment.Exit(1);
	}
	
	// Handle --logout: display the signed-out page and exit
	if (args.Contains("--logout"))
	{
		// Although --logout may appear anywhere in the arguments, --dev is still read only from
		// the second position.
		Program.IsDevelopment = args.Length > 1 && args[1] == "--dev";

		// Best-effort: end provider session using the id_token_hint
		var hint = TokenStorage.LoadIdTokenHint();
		if (!string.IsNullOrWhiteSpace(hint))
		{
			try
			{
				var authority = Program.IsDevelopment
					? "https://login.microsoftonline.com/common/v2.0"
					: "https://login.microsoftonline.com/consumers/v2.0";

				// Both values are URL-escaped; for a port of 5000 the redirect becomes
				// http%3A%2F%2Flocalhost%3A5000.
				var logoutUrl = $"{authority}/oauth2/v2.0/logout" +
					$"?post_logout_redirect_uri={Uri.EscapeDataString($"http://localhost:{WebServer.Port}")}" +
					$"&id_token_hint={Uri.EscapeDataString(hint)}";
				RuntimeExtensions.SafeOpenUrl(logoutUrl);
				// Pauses briefly after the URL is handed to the opener and before the local tokens
				// are cleared and the process exits.
				Thread.Sleep(250);
			}
			catch { }
		}
		// Always clear local tokens and exit
		RunLogout();
		Console.WriteLine("Signed out. You can close this window.");
		Environment.Exit(0);
		return true;
	}

	// Handle --login: simply start the server and open browser (same as default path)
	if (args.Contains("--login"))
	{
		Program.IsDevelopment = args.Length > 1 && args[1] == "--dev";
		Console.WriteLine("Starting server for sign-in...");
		// Blocks the synchronous caller until the server start task finishes.
		StartWebServer().GetAwaiter().GetResult();
		return true;
	}
		return false;
	}

	public static async Task<int> Main(string[] args)
	{
		if (HandleConsoleCommands(args))
		{
			// Any handled command ends the process with exit code 0.
			return await Task.FromResult(0);
		}

		// Start embedded web server
		var webServer = await StartWebServer();

		// Keep running until process is killed
		try
		{
			// Blocks the main thread so the embedded server keeps running; an interrupt ends the
			// wait and Main returns 0.
			Thread.Sleep(Timeout.Infinite);
		}
		catch (ThreadInterruptedException)
		{
		}

		return 0;
	}
}
