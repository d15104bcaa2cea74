/*
 * Calls the project API over HTTP. One request resolves a program from a domain, program name and
 * project slug; the other lists projects. Each builds a GET request that accepts JSON, throws on a
 * non-success status and deserializes the response body.
 */
using System.Net.Http.Headers;
using System.Net.Http.Json;
using DorvoZa.Identity.Contracts;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity.Utils;

public class IdentityUtils
{
    public static async Task<ResolveResponse?> GetResolveProgramAsync(string domain, string program, string projectSlug, string apiUrl)
    {
        // The LOCAL domain is resolved as dorvoza.com.
        if (domain == "LOCAL")
            domain = "dorvoza.com";
        
        var url = new Uri($"{apiUrl}/Project/resolve-program");
        
        using var http = new HttpClient();
        
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        
        request.Headers.Accept.Clear();
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        
        // The lookup values travel as a JSON body on a GET request, not as query parameters.
        request.Content = JsonContent.Create(new ResolveProgramRequest(domain,program,projectSlug));
        
        using HttpResponseMessage response = await http.SendAsync(request).ConfigureAwait(false);

        // A non-success status throws HttpRequestException instead of returning null.
        response.EnsureSuccessStatusCode();

        // A JSON null body gives null.
        return await response.Content.ReadFromJsonAsync<ResolveResponse>();
    }

    public static async Task<List<Project>?> GetProjectListAsync(string apiUrl)
    {
        var url = new Uri($"{apiUrl}/Project");
        
        using var http = new HttpClient();
        
        using var request = new HttpRequestMessage(HttpMethod.Get, url);
        request.Headers.Accept.Clear();
        request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        
        using var response = await http.SendAsync(request).ConfigureAwait(false);

        response.EnsureSuccessStatusCode();

        return await response.Content.ReadFromJsonAsync<List<Project>>();
    }
}
