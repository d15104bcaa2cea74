/*
 * Offers the same calls as AuthenticationExtensions but with no login step. A plain static
 * HttpClient and case-insensitive JSON options bound to AuthenticationServiceJsonContext are set
 * up once. DeactivateAsync is the only method that sends a request. The rest ignore their
 * arguments and return fixed JSON, either as text or deserialized. PublicKeyAsync pulls the key
 * text and key id out of the JSON by hand into a tuple instead.
 */
using Microsoft.IdentityModel.Tokens;
using System.IdentityModel.Tokens.Jwt;
using System.Net.Http.Json;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;

namespace KeyValidationKit;

public static class AuthenticationService
{
    /// <summary>
    /// One instance for the life of the process, shared by every call.
    /// </summary>
    private static readonly HttpClient _httpClient = new();
    private static readonly JsonSerializerOptions _jsonOptions;

    static AuthenticationService()
    {
        // Case-insensitive matching bound to the source-generated context; the methods below pass
        // the context's type info directly instead.
        _jsonOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            TypeInfoResolver = AuthenticationServiceJsonContext.Default
        };
    }


    /* ---------------------------------
     *         DorvoZa Config
     * ---------------------------------
    */

    public static async ValueTask<string> GetConfigAsync()
    {
        // The caller gets this text as-is and must parse it; the discarded parse below throws
        // JsonException only if the text stops being valid JSON.
        var sample = 
        """
            {
            	"Token": "<100 char string>",
            	"Server": {
            		"Validation": "<url string>",
            		"AutoTune": "<url string>"
            	},
            	"Session": {
            		"Name": "<Name of Project/Session>",
            		"Type": "<Type of Project/Session (eg. Mill)>",
            		"Machine": "<Machine Name>",
            		"ScanID": "<Scan Id from Session>"
            	},
            	"License": {
            		"SerialKey": "<License Serial Key>",
            		"Limits": {
            			"Activations": 5,
            			"Created": "2025-12-31",
            			"Expiration": "2026-12-31"
            		}
            	}
            }
        """;

        _ = JsonDocument.Parse(sample);
        return sample;
    }

    /* ---------------------------------
     *       Authentication Methods
     * ---------------------------------
    */

    public static async ValueTask<(string publicKeyPEM, Guid keyId)> PublicKeyAsync()
    {
        var sample = """
        {
           "key_id": "9bbc4d44-c7e1-489f-a646-687942f66f41",
           "alg": "RS256",
           "use": "Enc",
           "pub_key": "BEGIN PUBLIC KEY\n-----------------12-hour-encrypted-key---------------------------\nEND PUBLIC KEY"
        }
        """;
        // The text is parsed twice, once per property. GetProperty throws KeyNotFoundException for
        // a missing name. GetString returns null for a JSON null, which triggers the
        // InvalidOperationException. Guid.Parse throws FormatException for a key_id that is not a
        // GUID.
        return (JsonDocument.Parse(sample).RootElement
            .GetProperty("pub_key")
             .GetString() ?? throw new InvalidOperationException("Server did not return a key_id."), Guid.Parse(
            JsonDocument.Parse(sample).RootElement
                .GetProperty("key_id")
                .GetString() ?? throw new InvalidOperationException("Server did not return a key_id")));
    }

    /* ---------------------------------
     *        License Management
     * ---------------------------------
    */
    public static async ValueTask<ActivationResponse?> AuthenticateAsync(ActivationRequest request)
    {
        // refreshToken is JSON null in this literal, and the request argument is not read.
        var sample = """
        {
            "token": "encrypted_key_to_64_min_length",
            "refreshToken": null,
            "keyId": "eae785e1-f917-488d-ad5b-5970e4e214f1",
            "isEncrypted": true
        }
        """;
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationServiceJsonContext.Default.ActivationResponse);
    }

    public static async ValueTask<LicenseResponse?> ActivateAsync(ActivationRequest request)
    {
        // The request argument is not read; the result always reports the values written here.
        var sample = """
        {
            "success": true,
            "message": "License activated successfully",
            "keyType": "Subscription",
            "maxActivations": 2,
            "currentActivations": 1,
            "noExpiration": false,
            "expirationDate": "2026-12-31T23:59:59+00:00"
        }
        """;
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationServiceJsonContext.Default.LicenseResponse);
    }

    /// <summary>
    /// This will revoke the current token for future use.
    /// </summary>
    public static async ValueTask DeactivateAsync()
    {
        // Sends a POST with no body and discards the response, so an error status does not throw;
        // only transport failures do.
        _ = await _httpClient.PostAsync("/deactivate", null);
        return;
    }

    public static async ValueTask<LicenseStatusResponse?> StatusAsync(ActivationRequest request)
    {
        // activations is empty although totalActivations is 5; the counts come from the JSON, not
        // from the list.
        var sample = """
        {
            "isValid": true,
            "message": "License id is valid",
            "noExpiration": false,
            "expirationDate": "2026-12-31T00:00:00Z",
            "totalActivations": 5,
            "activeActivations": 4,
            "maxActivations": 5,
            "keyType": "Subscription (PC)",
            "activations": [],
            "hasRevocations": false,
            "numberOfRevokedDevices": 0,
            "isRevoked": false
        }
        """;
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationServiceJsonContext.Default.LicenseStatusResponse);
    }

    /* ---------------------------------
     *        Credit Management
     * ---------------------------------
    */
    public static async ValueTask<CreditAllotmentResponse?> AddCreditsAsync(AddCreditRequest request)
    {
        // The request argument is not read; the balance and allotment fields are always these
        // values.
        var sample = """
        {
            "success": true,
            "message": "Credits added successfully",
            "newBalance": 550,
            "allotmentExpiresAt": "2025-03-31T23:59:59Z",
            "allotmentId": "eae785e1-f917-488d-ad5b-5970e4e214f1"
        }
        """;
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationServiceJsonContext.Default.CreditAllotmentResponse);
    }

    public static async ValueTask<CreditBalanceResponse?> GetCreditBalanceAsync()
    {
        // Taken as given: 500 added minus 25 spent matches 475, but nothing checks it.
        var sample = """
        {
            "licenseId": "eae785e1-f917-488d-ad5b-5970e4e214f1",
            "currentCreditBalance": 475,
            "totalCreditsAddedAllTime": 500,
            "totalCreditsSpentAllTime": 25
        }
        """;
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationServiceJsonContext.Default.CreditBalanceResponse);
    }
}
