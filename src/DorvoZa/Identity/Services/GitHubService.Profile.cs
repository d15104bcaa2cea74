using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;
using DorvoZa.Common;
using DorvoZa.Core.Models;

namespace DorvoZa.Identity.Services;

public partial class GitHubService
{
    private static readonly JsonSerializerOptions ProfileJson = new(JsonSerializerDefaults.Web) { Converters = { new JsonStringEnumConverter() } };

    /// <summary>
    /// GET {ApiBaseUrl}/api/user/profile through the proxy-aware client; null when the API cannot
    /// be reached or does not answer with a profile.
    /// </summary>
    public async Task<UserProfile?> GetUserProfileAsync()
    {
        try
        {
            using var response = await GetApiClient().GetAsync($"{AppSettings.Instance.ApiBaseUrl.TrimEnd('/')}/api/user/profile");
            if (!response.IsSuccessStatusCode) return null;
            return await response.Content.ReadFromJsonAsync<UserProfile>(ProfileJson);
        }
        catch (Exception ex) when (ex is HttpRequestException or JsonException or TaskCanceledException or NotSupportedException)
        {
            return null;
        }
    }
}
