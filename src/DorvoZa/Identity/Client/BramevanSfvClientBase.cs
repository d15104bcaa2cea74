using System.Net.Http;

namespace DorvoZa.Identity.Client;

/// <summary>
/// Hand-written base of the generated <see cref="BramevanSfvClient"/>
/// </summary>
public class BramevanSfvClientBase
{
	protected readonly HttpClient _httpClient;

	protected BramevanSfvClientBase(HttpClient httpClient)
	{
		_httpClient = httpClient;
	}

	/// <summary>
	/// Address of the back end service (see <see cref="ourService.MS"/>)
	/// </summary>
	protected static string MS => ourService.MS;
}
