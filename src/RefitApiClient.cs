/*
 * Wraps a caller-supplied HttpClient and edits its default headers. Every change lands on that
 * shared instance, so later requests made through it by any code carry the new headers too.
 */
using System.Net;
using System.Net.Http.Headers;
using System.Text.Json;

public class RefitApiClient {


    /// <summary>
    /// This constructor leaves BaseAddress, Timeout and User-Agent as the caller set them.
    /// </summary>
    public RefitApiClient(HttpClient httpClient) {
        _httpClient = httpClient;
    }

    private HttpClient _httpClient {get; init;}
    
    public RefitApiClient(HttpClient httpClient, string baseUrl)
    {
        _httpClient = httpClient;
        // new Uri requires an absolute URL and throws UriFormatException otherwise. HttpClient
        // throws if BaseAddress or Timeout is changed after it has sent a request.
        _httpClient.BaseAddress = new Uri(baseUrl);

        // set default headers, timeouts, etc.
        _httpClient.Timeout = TimeSpan.FromSeconds(30);
        _httpClient.DefaultRequestHeaders.UserAgent.ParseAdd($"cloudlink-client/{Utility.CurrentVersion()}");
    }
    
    // Method to set or update the default headers
    public void SetHeader(HttpRequestHeader header, string headerKey) {
        // Set 'Authorization: Bearer <token>'

        switch(header) {
            default:
            {
                // Only Authorization, UserAgent and Accept are handled; any other header throws.
                throw new ArgumentOutOfRangeException(nameof(header));
            }
            case HttpRequestHeader.Authorization:
            {
                // This replaces any earlier Authorization value, and headerKey is the bare token
                // without the "Bearer " prefix.
                _httpClient.DefaultRequestHeaders.Authorization = 
                new AuthenticationHeaderValue("Bearer", headerKey);
                break;
            }
            case HttpRequestHeader.UserAgent:
            {
                // The header is cleared first, so the new value replaces the old one instead of
                // being appended to it. ParseAdd throws FormatException on an invalid value, and
                // because this happens after the clear, the header is left empty.
                _httpClient.DefaultRequestHeaders.UserAgent.Clear();
                _httpClient.DefaultRequestHeaders.UserAgent.ParseAdd(headerKey);

                break;
            }
           case HttpRequestHeader.Accept:
           {
                // The Accept header is handled the same way, e.g. "application/json" leaves
                // exactly that single media type.
                _httpClient.DefaultRequestHeaders.Accept.Clear();
                _httpClient.DefaultRequestHeaders.Accept.ParseAdd(headerKey);
                break;
            }
        }

    }
}
