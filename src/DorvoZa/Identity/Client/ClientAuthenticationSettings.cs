using System.Diagnostics;

namespace DorvoZa.Identity.Client;

/// <summary>
/// Contains configurable authentication settings
/// </summary>
[DebuggerDisplay("{UrlAddress}")]
public class ClientAuthenticationSettings : AuthenticationSettings
{
	/// <summary>
	/// The built-in address ends with a slash, so relative paths can be appended to it.
	/// </summary>
	private const string API_URL = "https://backend.example/";


	#region Properties

	/// <summary>
	/// Gets the URL address for the cloud environment.
	/// </summary>
	/// <remarks>If in a self-hosted environment such as local development etc. the environment variable
	/// "MeldaRen_DevApiUrl" should be populated with the localhost URL.
	/// Please include the protocol and port number.
	/// For example "https://localhost:5021/"</remarks>
	public static string UrlAddress => GetUrlAddress();

	#endregion
	#region Methods

	/// <summary>
	/// A non-blank MeldaRen_DevApiUrl takes precedence and is returned unchanged, without checking
	/// that it is a URL. A blank or whitespace value falls back to the built-in address.
	/// </summary>
	private static string GetUrlAddress()
	{
		// Override the URL during development
		var DevApiUrl = Environment.GetEnvironmentVariable("MeldaRen_DevApiUrl");
		if (!string.IsNullOrWhiteSpace(DevApiUrl))
		{
			// Writes the chosen address to debug output, showing which backend the client is
			// using.
			Debug.WriteLine(DevApiUrl);
			return DevApiUrl;
		}

			Debug.WriteLine(API_URL);
			return API_URL;
	}

	#endregion
}
