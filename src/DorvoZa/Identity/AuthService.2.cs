/*
 * Turns an OAuth token response into an access token, then pushes the token and the account's
 * subscription state to waiting server-sent-event clients, keeping a local license file as a
 * fallback. HandleTokenExchange checks the token and hands it to HandleAuthSuccess while a
 * background task validates it too. ValidateSubscription posts the token to the backend's /auth/me
 * and saves the reply as the license. On any non-OK status it falls back to OnFailedValidation,
 * which honours the saved license for two days after its last write. Every message goes through
 * SendAndLog, which writes to each pending connection, completes it and empties the shared list.
 */
using System.Globalization;
using System.Net;
using System.Security.Claims;
using System.Text.Json;
using Duende.IdentityModel.OidcClient;
using Duende.IdentityModel.OidcClient.Browser;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace DorvoZa.Identity;

public partial class AuthService(HttpClient httpClient)
{
    /// <summary>
    /// Grace period after a rejected check: a license file last written at 10:00 on one day still
    /// counts until 10:00 two days later.
    /// </summary>
    public static readonly TimeSpan SUBSCRIPTION_EXPIRY_AFTER_FAILED_VALIDATION =
        TimeSpan.FromDays(2);

    public async Task HandleTokenExchange(HttpResponseMessage response)
    {
        var responseText = await response.Content.ReadAsStringAsync();
        Console.WriteLine($"Token exchange response: {response.StatusCode}");
        var tokenInfo = JsonSerializer.Deserialize<TokenResponse>(responseText);
        // A missing token or any type other than bearer (compared case-insensitively) throws
        // before any client is told anything.
        if (tokenInfo?.AccessToken == null
            || !string.Equals(tokenInfo.TokenType, "bearer", StringComparison.OrdinalIgnoreCase))
            throw new Exception($"Weird access token: {tokenInfo?.TokenType}");

        var accessToken = tokenInfo.AccessToken;
        // Runs alongside HandleAuthSuccess, which validates the same token again, so validation
        // happens twice per token; errors in this background copy are only logged.
        _ = Task.Run(async () =>
            {
                try {
                    await ValidateSubscriptionAndSendToClient(accessToken);
                } catch (Exception ex) {
                    Console.Error.WriteLine(ex);
                }
            });
        await HandleAuthSuccess(accessToken);
    }

    /// <summary>
    /// Overwrites the license with the reply in default JSON form; the file's write time later sets
    /// the grace period in OnFailedValidation.
    /// </summary>
    void SaveLicense(AuthMe data) =>
        File.WriteAllText(Program.LicensePath, JsonSerializer.Serialize(data));

    void DeleteLicense()
    {
        // A failed delete is logged, not thrown, so HandleLogout still sends the log-out event.
        try {
        File.Delete(Program.LicensePath);
        } catch (Exception e) {
            Console.Error.Write($"Error deleting the license file: {e.Message}{Environment.NewLine}{e.StackTrace}");
        }
    }

    public async Task HandleAuthSuccess(string accessToken)
    {
        // Each message is one server-sent event: an event line, a data line, and a blank line that
        // ends it.
        await SendAndLog($"event: auth-token\ndata: {accessToken}\n\n");
        await ValidateSubscriptionAndSendToClient(accessToken);
    }

    /// <summary>
    /// The data line holds the validation result as JSON, the literal null when no license applies.
    /// </summary>
    async Task ValidateSubscriptionAndSendToClient(string accessToken) =>
        await SendAndLog($"""
event: subscription-state
data: {JsonSerializer.Serialize(await ValidateSubscription(accessToken))}


""");

    public async Task SendAndLog(string message)
    {
        // Only the first line is logged, so a token carried in the data line stays out of the
        // console.
        Console.WriteLine("Sending: " + message.Split('\n')[0]);
        Console.Out.Flush();
        foreach (var connection in Program.SseConnections)
        {
            // Each connection gets exactly one event and is then completed, so a client must
            // reconnect to hear the next one; clearing afterwards drops them all.
            await connection.Responses.WriteAsync(message);
            connection.Responses.Complete();
        }
        Program.SseConnections.Clear();
    }

    public async Task HandleLogout()
    {
        DeleteLicense();
        await SendAndLog("event: log-out\ndata:\n\n");
    }
    

    public async Task<AuthMe?> ValidateSubscription(string accessToken)
    {
        Console.WriteLine("ValidateSubscription()");

        // The provider is read from Program.AccessToken and must already be set; the token goes in
        // a DorvoZa-GitHub authorization scheme.
        var request = new HttpRequestMessage(HttpMethod.Post,
            Program.AUTH_BACKEND_HOSTNAME
            + $"/auth/me?provider={Program.AccessToken.Provider!}");
        request.Headers.Add("Authorization", $"DorvoZa-GitHub {accessToken}");
        var response = await httpClient.SendAsync(request);
        string responseText;
        // Any non-OK status, not only an auth error, falls back to the saved license; the body is
        // read just for logging.
        if (response.StatusCode != HttpStatusCode.OK)
        {
            try
            {
                responseText = await response.Content.ReadAsStringAsync();
            }
            catch (Exception e)
            {
                responseText = "(failed to read response)" + e.Message;
            }
            Console.WriteLine($"/auth/me response: {responseText}");
            return await OnFailedValidation();
        }

        responseText = await response.Content.ReadAsStringAsync();
        var responseJson = JsonSerializer.Deserialize<AuthMe>(responseText);
        // A body of literal JSON null lands here and throws; a good reply rewrites the license,
        // which restarts the grace period.
        if (responseJson is null)
            throw new Exception($"auth-server sent invalid/empty JSON: {
                responseText}");
        SaveLicense(responseJson);
        return responseJson;
    }

    /// <summary>
    /// Returns null when there is no license file or it cannot be parsed; within the grace period
    /// it tells clients the expiry and returns the saved data.
    /// </summary>
    async Task<AuthMe?> OnFailedValidation()
    {
        if (!File.Exists(Program.LicensePath))
            return null;
        AuthMe parsed;
        try {
        var file = File.ReadAllText(Program.LicensePath);
        parsed = JsonSerializer.Deserialize<AuthMe>(file)!;
        } catch (Exception ex) {
            Console.Error.WriteLine($"Error reading local license file: {ex.Message}{Environment.NewLine}{ex.StackTrace}");
            return null;
        }
        // Grace counts from the file's last write, not from anything inside it: a file written two
        // days and one minute ago is deleted and null is returned.
        var modifyDate = File.GetLastWriteTimeUtc(Program.LicensePath);
        var expiryTime = modifyDate.Add(
            SUBSCRIPTION_EXPIRY_AFTER_FAILED_VALIDATION);
        if (DateTime.UtcNow < expiryTime) {
            // The expiry goes out as a JSON string in round-trip ISO 8601 form.
            await SendAndLog($"""
event: subscription-overdue
data: { JsonSerializer.Serialize(expiryTime.ToString("O", CultureInfo.InvariantCulture)) }


""");
            return parsed;
        }
        File.Delete(Program.LicensePath);
        return null;
    }

    /// <summary>
    /// Being async void, callers cannot await it. A cancellation whose token was really cancelled
    /// is ignored; any other error is sent to clients, and then the process exits with code 1 even
    /// if sending failed.
    /// </summary>
    public async void HandleAuthFailure(Exception ex)
    {
        if (ex is OperationCanceledException opCanceled
            && opCanceled.CancellationToken.IsCancellationRequested)
            return;
        try
        {
            await SendAndLog($"""
event: auth-error
data: {ex.Message}


""");
        }
        finally
        {
            Console.Error.WriteLine(ex);
            Environment.Exit(1);
        }
    }
}
