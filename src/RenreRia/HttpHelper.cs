using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace RenreRia;

public static class HttpHelper
{
	/// <summary>A client with the given timeout that sends <paramref name="bearerToken"/>, when given, on every request.</summary>
	public static HttpClient MakeHttpClient(double timeoutSeconds, string? bearerToken = null)
	{
		HttpClient client = new() { Timeout = TimeSpan.FromSeconds(timeoutSeconds) };
		if (bearerToken != null)
			client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", bearerToken);
		return client;
	}
}
