using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenreRia;

/// <summary>
/// Reusable HTTP call sequences for <see cref="AuthProvider"/> implementations.
/// </summary>
public static class AuthProviderHelpers
{
	// ─── Client Credentials token request ───

	/// <summary>
	/// Perform a standard OAuth 2.0 client_credentials token request.
	/// </summary>
	public static async Task<TokenResponse> RequestClientCredentialsTokenAsync(
		Uri tokenEndpoint,
		string clientId,
		string clientSecret,
		double timeoutSeconds = 15.0,
		CancellationToken cancellationToken = default)
	{
		using HttpClient client = HttpHelper.MakeHttpClient(timeoutSeconds);

		using FormUrlEncodedContent requestBody = new(new Dictionary<string, string>
		{
			["client_id"] = clientId,
			["client_secret"] = clientSecret,
			["grant_type"] = "client_credentials",
		});

		using HttpResponseMessage response = await client.PostAsync(
			tokenEndpoint, requestBody, cancellationToken);

		// Only 200 counts as success here; any other status, including other 2xx codes, throws
		// with the numeric code and reason phrase.
		if (response.StatusCode != System.Net.HttpStatusCode.OK)
			throw new HttpRequestException(
				$"Token endpoint request failed with status {(int)response.StatusCode}: {response.ReasonPhrase}");

		// A JSON body of "null" deserializes to null, which is turned into an exception so callers
		// never receive a null token.
		return (await response.Content.ReadFromJsonAsync<TokenResponse>(cancellationToken))
			?? throw new Exception("Unable to parse token from response.");
	}

	// ─── Session bootstrap ───

	/// <summary>
	/// Retrieve the current user ID from the remote management API.
	/// </summary>
	public static async Task<CurrentUserResponse?> BootstrapSessionAsync(
		Uri managementApiPingEndpoint,
		TokenResponse token,
		double timeoutSeconds = 15.0,
		CancellationToken cancellationToken = default)
	{
		using HttpClient client = HttpHelper.MakeHttpClient(timeoutSeconds, token.access_token);

		// Unlike the token request, this response is not disposed, and a failed status yields null
		// instead of an exception.
		HttpResponseMessage response = await client.GetAsync(managementApiPingEndpoint, cancellationToken);
		if (!response.IsSuccessStatusCode)
			return null;

		// A successful response whose JSON lacks "userID" still returns an object, with UserID
		// left null.
		return await response.Content.ReadFromJsonAsync<CurrentUserResponse>(cancellationToken);
	}

	/// <summary>
	/// Response model for CurrentUserResponse.
	/// </summary>
	public class CurrentUserResponse
	{
		/// <summary>
		/// Gets or sets the user ID.
		/// </summary>
		[JsonPropertyName("userID")]
		public long? UserID { get; set; }
	}
}
