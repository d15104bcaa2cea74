/*
 * Calls a remote identity service over HTTP for desktop login, token verification and password
 * change, converting every outcome into a result record instead of letting exceptions escape. Each
 * method posts a JSON body to a path under the configured base URL and reads a JSON reply. Login
 * inspects the HTTP status before reading the body, while verification and password change decide
 * only from the Success field in the body.
 */
using System.Net.Http.Json;

namespace DorvoZa.Identity.DesktopApp;

/// <summary>
/// Desktop management API authentication service implementation.
/// Delegates to Central-Identity for user validation and password changes,
/// returning a cryptographically signed JWT token that downstream services
/// verify server-side.
/// </summary>
public class DesktopAuthService : IDesktopAuthService
{
    private readonly HttpClient _httpClient;
    /// <summary>
    /// Joined directly with "/api/auth/...", so a base URL ending in a slash produces a double
    /// slash in the request URL.
    /// </summary>
    private readonly string _baseUrl;

    public DesktopAuthService(HttpClient httpClient, string baseUrl)
    {
        _httpClient = httpClient;
        _baseUrl = baseUrl;
    }

    public async Task<DesktopLoginResponse> LoginAsync(DesktopLoginRequest request,
        CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _httpClient.PostAsJsonAsync(
                $"{_baseUrl}/api/auth/login",
                new { request.Email, request.Password },
                cancellationToken);

            if (!response.IsSuccessStatusCode)
            {
                var errorContent = await response.Content.ReadAsStringAsync(cancellationToken);

                // 401 and 400 both become the same credentials message, so the remote body text is
                // not shown for them.
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized ||
                    response.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    return new DesktopLoginResponse(false, null,
                        Message: "Invalid credentials. Please check your email and password.",
                        ErrorCode: "ERR_INVALID_CREDENTIALS");
                }

                // Other failing statuses carry the raw body and a code built from the status
                // number, for example 503 gives "ERR_HTTP_503".
                return new DesktopLoginResponse(false, null,
                    Message: $"Authentication failed: {errorContent}",
                    ErrorCode: $"ERR_HTTP_{(int)response.StatusCode}");
            }

            var result = await response.Content.ReadFromJsonAsync<DesktopLoginResponse>(cancellationToken);

            if (result?.Success == true)
            {
                // A success reply without a token is treated as a failure with its own error code
                // rather than returning an empty token.
                if (string.IsNullOrEmpty(result.Token))
                {
                    return new DesktopLoginResponse(false, null,
                        Message: "Test user not initialized. Please contact your administrator.",
                        ErrorCode: "ERR_TEST_USER_NOT_INITIALIZED");
                }

                return new DesktopLoginResponse(true, result.Token, null, Id: result.Id, IsAdmin: result.IsAdmin);
            }

            // Remote failure details are passed through, with defaults when the body is empty or
            // lacks them.
            return new DesktopLoginResponse(false, null,
                Message: result?.Message ?? "Authentication failed",
                ErrorCode: result?.ErrorCode ?? "ERR_GENERIC");
        }
        catch (HttpRequestException e)
        {
            return new DesktopLoginResponse(false, null, $"Network error: {e.Message}", "ERR_NETWORK");
        }
        catch (TaskCanceledException)
        {
            // HttpClient reports its own timeout as TaskCanceledException, so a caller's
            // cancellation also lands here and is reported as a timeout.
            return new DesktopLoginResponse(false, null, "Authentication request timed out", "ERR_TIMEOUT");
        }
        catch (Exception e)
        {
            // Covers anything else, such as a reply body that is not valid JSON.
            return new DesktopLoginResponse(false, null, $"Error: {e.Message}", "ERR_UNKNOWN");
        }
    }

    public async Task<bool> VerifyTokenAsync(string token, CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _httpClient.PostAsJsonAsync(
                $"{_baseUrl}/api/auth/verify",
                new { token },
                cancellationToken);

            // The status code is not checked; an error status whose body still parses with Success
            // true counts as valid, and any exception, such as a non-JSON body, yields false.
            var result = await response.Content.ReadFromJsonAsync<DesktopVerifyResponse>(cancellationToken);
            return result?.Success == true;
        }
        catch
        {
            return false;
        }
    }

    public async Task<DesktopChangePasswordResponse> ChangePasswordAsync(
        DesktopChangePasswordRequest request, CancellationToken cancellationToken = default)
    {
        try
        {
            var response = await _httpClient.PostAsJsonAsync(
                $"{_baseUrl}/api/auth/change-password",
                new { request.Email, request.CurrentPassword, request.NewPassword },
                cancellationToken);

            var result = await response.Content.ReadFromJsonAsync<DesktopChangePasswordResponse>(
                cancellationToken);

            // As with verification, only the body's Success field decides the outcome; the HTTP
            // status is ignored.
            return result?.Success == true
                ? new DesktopChangePasswordResponse(true, null)
                : new DesktopChangePasswordResponse(false, result?.Message ?? "Password change failed",
                    result?.ErrorCode ?? "ERR_UNKNOWN");
        }
        catch (HttpRequestException e)
        {
            return new DesktopChangePasswordResponse(false, $"Network error: {e.Message}", "ERR_NETWORK");
        }
        catch (TaskCanceledException)
        {
            return new DesktopChangePasswordResponse(false, "Request timed out", "ERR_TIMEOUT");
        }
        catch (Exception e)
        {
            return new DesktopChangePasswordResponse(false, $"Error: {e.Message}", "ERR_UNKNOWN");
        }
    }
}
