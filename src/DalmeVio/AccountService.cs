/*
 * Fetches the account's basic info and tier from a remote API through the injected HttpClient.
 * Each URL is built from a base read from DALMEVIO_API_URL, or a built-in default. Basic info is
 * unwrapped from a status envelope, while tier data is deserialized directly.
 */
using System.Net.Http.Json;
using System.Text.Json;
using DalmeVio.Models;

namespace DalmeVio;

public class AccountService
{
    private readonly HttpClient _httpClient;
    /// <summary>
    /// A value set in the environment replaces the whole default, and request paths are appended
    /// after it with a leading slash.
    /// </summary>
    private readonly string _apiUrl = Environment.GetEnvironmentVariable("DALMEVIO_API_URL") ?? "https://app.accounts.example:8443";
    
    public AccountService(HttpClient httpClient)
    {
        _httpClient = httpClient;
    }
    
    public async Task<AccountData?> GetBasicInfoAsync(CancellationToken ct = default)
    {
        var response = await _httpClient.GetAsync(
            new Uri($"{_apiUrl}/user/main/basic"), ct);
        
        var json = await response.Content.ReadAsStringAsync(ct);
        var result = JsonSerializer.Deserialize<ApiResponse<AccountData>>(json, 
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true });
        
        // Only a Status of exactly "OK" returns Data; a null envelope or any other status throws
        // with the server's Message.
        if (result?.Status == "OK")
            return result.Data;
        
        throw new Exception($"Upload failed: {result?.Message}");
    }
    
    public async Task<AccountTierData?> GetTierDataAsync(CancellationToken ct = default)
    {
        var response = await _httpClient.GetAsync(
            new Uri($"{_apiUrl}/user/main/tier"), ct);
        
        return await response.Content.ReadFromJsonAsync<AccountTierData>(ct);
    }
}
