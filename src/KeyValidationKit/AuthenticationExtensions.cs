/*
 * Sets up and wraps calls to a license validation server. The static constructor reads the server
 * address, creates a 3072-bit RSA key and starts an OpenID Connect login in the background. On
 * success, that login replaces the shared _httpClient with one built on RefreshTokenHandler, which
 * carries the key and the refresh token. DeactivateAsync is the only public method that sends a
 * request, so it depends on that login having finished. The other public methods read none of
 * their arguments and deserialize fixed JSON text through the source-generated context declared
 * here.
 */
using System.IdentityModel.Tokens.Jwt;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text.Json;
using System.Text.Json.Serialization;
using Duende.IdentityModel.Client;
using Duende.IdentityModel.OidcClient;
using KeyValidationKit.Server;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Protocols;
using Microsoft.IdentityModel.Protocols.OpenIdConnect;
using Microsoft.IdentityModel.Tokens;
using System.Net.Http.Headers;

namespace KeyValidationKit;

/// <summary>
/// Filled by ActivateAsync. ExpirationDate is nullable, so a missing or null date in the JSON
/// leaves it null rather than DateTime.MinValue.
/// </summary>
public class LicenseResponse
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public string? KeyType { get; set; }
    public int MaxActivations { get; set; }
    public int CurrentActivations { get; set; }
    public bool NoExpiration { get; set; }
    public DateTime? ExpirationDate { get; set; }
}

/// <summary>
/// One device entry inside LicenseStatusResponse.Activations. LicenseKey is marked non-nullable
/// with null!, but it stays null if the JSON omits it.
/// </summary>
public class ServiceActivationInfo
{
    public string LicenseKey { get; set; } = null!;
    public Guid DeviceId { get; set; }
    public string RequestingIpAddress { get; set; } = string.Empty;
    public DateTime ActivatedAt { get; set; }
    public DateTime? RevokedAt { get; set; }
    public string? RevocationReason { get; set; }
    public bool IsRevoked { get; set; }
}

/// <summary>
/// Filled by StatusAsync. Activations starts as an empty list, so a response that leaves the array
/// out still yields a usable collection.
/// </summary>
public class LicenseStatusResponse
{
    public bool IsValid { get; set; }
    public string Message { get; set; } = string.Empty;
    public bool NoExpiration { get; set; }
    public DateTime? ExpirationDate { get; set; }
    public int TotalActivations { get; set; }
    public int ActiveActivations { get; set; }
    public int MaxActivations { get; set; }
    public string? KeyType { get; set; }
    public bool IsRevoked { get; set; }
    public List<ServiceActivationInfo> Activations { get; set; } = new();
    public bool HasRevocations { get; set; }
    public int NumberOfRevokedDevices { get; set; }
}

public class CreditBalanceResponse
{
    public string LicenseId { get; set; } = null!;
    public int CurrentCreditBalance { get; set; }
    /// <summary>
    /// Without these attributes the JSON names would not match the longer property names and both
    /// totals would stay 0. With them, the sample's 500 and 25 land in these two properties.
    /// </summary>
    [JsonPropertyName("totalCreditsAddedAllTime")]
    public int TotalCreditBalanceAddedAllTime { get; set; }
    [JsonPropertyName("totalCreditsSpentAllTime")]
    public int TotalCreditBalanceSpentAllTime { get; set; }
}

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(PubKeyResponse))]
[JsonSerializable(typeof(PubKeyResponse[]))]
[JsonSerializable(typeof(ActivationResponse))]
[JsonSerializable(typeof(LicenseResponse))]
[JsonSerializable(typeof(LicenseStatusResponse))]
[JsonSerializable(typeof(CreditBalanceResponse))]
[JsonSerializable(typeof(CreditAllotmentResponse))]
internal partial class AuthenticationExtensionsJsonContext : JsonSerializerContext;

public static partial class AuthenticationExtensions
{
    /// <summary>
    /// Starts as null! and is assigned only after a successful login in SetupTokenRenewal.
    /// DeactivateAsync needs it assigned; before that, or after a failed login, the call throws
    /// NullReferenceException.
    /// </summary>
    static HttpClient _httpClient = null!;
    /// <summary>
    /// Used only for the discovery request, kept apart from the login and API clients.
    /// </summary>
    static readonly HttpClient _discoveryClient = new();
    static readonly JsonSerializerOptions _jsonOptions;
    static readonly Uri _baseAddress;
    /// <summary>
    /// Generated once at type initialization and handed to RefreshTokenHandler when the API client
    /// is built.
    /// </summary>
    static readonly RSA _rsa;
    static readonly JsonWebTokenHandler _jwtHandler;
    
    /// <summary>
    /// Runs once, on first access to the class. If Env.ValidationServer is not an absolute URI, new
    /// Uri throws; that surfaces as TypeInitializationException and makes every member unusable for
    /// the rest of the process.
    /// </summary>
    static AuthenticationExtensions()
    {
        _jsonOptions = new JsonSerializerOptions
        {
            PropertyNameCaseInsensitive = true,
            TypeInfoResolver = AuthenticationExtensionsJsonContext.Default
        };
        _jwtHandler = new JsonWebTokenHandler();

        _baseAddress = new Uri(Env.ValidationServer);
        _rsa = RSA.Create(3072);
        // Must come last, because SetupTokenRenewal reads _baseAddress and _rsa. It is async void,
        // so the constructor returns at its first pending await. Login then continues in the
        // background, and callers can neither await it nor see its exceptions.
        SetupTokenRenewal();
    }

    static async void SetupTokenRenewal()
    {
        try
        {
            // Fetched only to check that the server answers; the document is not passed on to the
            // login options, which resolve the authority themselves. HTTPS is required only when
            // Env.Production is true, and issuer name and endpoint checks are off.
            var discovery = await _discoveryClient.GetDiscoveryDocumentAsync(new DiscoveryDocumentRequest
            {
                Address = Env.ValidationServer,
                Policy = new DiscoveryPolicy
                {
                    RequireHttps = Env.Production,
                    ValidateIssuerName = false,
                    ValidateEndpoints = false
                }
            });

            // A failed discovery ends setup with _httpClient still null.
            if (discovery.IsError)
            {
                Console.WriteLine("Security configuration failed");
                return;
            }

            // offline_access in Scope is what asks for the refresh token used below. Port 5001 in
            // RedirectUri and the port passed to the browser must be changed together.
            var options = new OidcClientOptions
            {
                Authority = Env.ValidationServer,
                ClientId = "identity-kit-client",
                Scope = "license:authenticate offline_access",

                RedirectUri = "http://127.0.0.1:5001/callback",
                BrowserTimeout = TimeSpan.FromMinutes(5),
                FilterClaims = false,
                HttpClientFactory = _ =>
                {
                    // Called by the OIDC client for its own requests. Each call builds a fresh
                    // handler and client with the same timeout, base address and headers as the
                    // API client.
                    var handler = new HttpClientHandler();

                    var client = new HttpClient(handler)
                    {
                        Timeout = TimeSpan.FromMinutes(10),
                        BaseAddress = _baseAddress
                    };

                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(
                        new MediaTypeWithQualityHeaderValue("application/json"));
                    client.DefaultRequestHeaders.UserAgent.Add(
                        new ProductInfoHeaderValue("KeyValidationKit", Version.Parse(Env.Version).ToString(3)));
                    return client;
                },
                Browser = new DorvoZa.Identity.NetworkBrowser(5001),
                Policy = new Policy
                {
                    Discovery = new DiscoveryPolicy
                    {
                        RequireHttps = Env.Production,
                        AllowHttpOnLoopback = !Env.Production,
                        ValidateEndpoints = false
                    },
                    RequireIdentityTokenSignature = Env.Production
                }
            };

            var client = new OidcClient(options);
            // Interactive login, bounded by the five-minute BrowserTimeout. Failures come back
            // either as result.IsError or as exceptions caught below.
            var result = await client.LoginAsync(new LoginRequest());

            if (result.IsError)
            {
                Console.WriteLine("Login Error: " + result.Error);
                return;
            }
            // Reached only on success. The login's refresh token and the RSA key go into
            // RefreshTokenHandler, which becomes the message handler for every later call through
            // _httpClient.
            _httpClient = new HttpClient(new RefreshTokenHandler(_rsa, _jwtHandler, result.RefreshToken))
            {
                Timeout = TimeSpan.FromMinutes(10),
                BaseAddress = _baseAddress
            };

            // Same Accept and User-Agent headers as the factory's clients, so login and API
            // requests identify themselves alike.
            _httpClient.DefaultRequestHeaders.Accept.Clear();
            _httpClient.DefaultRequestHeaders.Accept.Add(
                new MediaTypeWithQualityHeaderValue("application/json"));
            _httpClient.DefaultRequestHeaders.UserAgent.Add(
                new ProductInfoHeaderValue("KeyValidationKit",
                    Version.Parse(Env.Version).ToString(3)));
        }
        catch (Exception e)
        {
            // Any exception here leaves _httpClient null; the details go only to the console.
            Console.WriteLine("Security configuration failed");
            Console.WriteLine(e);
        }
    }


    /* ---------------------------------
     *         DorvoZa Config
     * ---------------------------------
    */

    public static async ValueTask<string> GetConfigAsync()
    {
        // The raw string keeps any indentation beyond the column of the closing quotes. The caller
        // gets this text as-is and must parse it itself.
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

        // The parse result is discarded. It throws JsonException if the literal is not well-formed
        // JSON, so an edit that breaks the text fails on every call.
        _ = JsonDocument.Parse(sample);
        return sample;
    }

    /* ---------------------------------
     *       Authentication Methods
     * ---------------------------------
    */

    public static async ValueTask<PubKeyResponse?> PublicKeyAsync()
    {
        // Nothing is fetched; the key description always comes from this literal.
        var sample = """
        {
           "key_id": "9bbc4d44-c7e1-489f-a646-687942f66f41",
           "alg": "RS256",
           "use": "Enc",
           "pub_key": "BEGIN PUBLIC KEY\n-----------------12-hour-encrypted-key---------------------------\nEND PUBLIC KEY"
        }
        """;
        
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationExtensionsJsonContext.Default.PubKeyResponse);
    }

    /* ---------------------------------
     *        License Management
     * ---------------------------------
    */
    public static async ValueTask<ActivationResponse?> AuthenticateAsync(ActivationRequest request)
    {
        // The request argument is not read; the returned ActivationResponse always comes from this
        // literal.
        var sample = """
        {
            "token": "encrypted_key_to_64_min_length",
            "refreshToken": "local_refresh_token",
            "keyId": "eae785e1-f917-488d-ad5b-5970e4e214f1",
            "isEncrypted": true
        }
        """;
        
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationExtensionsJsonContext.Default.ActivationResponse);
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
        return JsonSerializer.Deserialize(sample, AuthenticationExtensionsJsonContext.Default.LicenseResponse);
    }

    /// <summary>
    /// This will revoke the current token for future use.
    /// </summary>
    public static async ValueTask DeactivateAsync()
    {
        // The leading slash makes the path root-relative, so any path part of Env.ValidationServer
        // is dropped. The response is discarded and its status is not checked, so an error status
        // does not throw; a transport failure throws HttpRequestException.
        _ = await _httpClient.PostAsync("/deactivate", null);
        return;
    }

    public static async ValueTask<LicenseStatusResponse?> StatusAsync(ActivationRequest request)
    {
        // activations is an empty array while totalActivations is 5, so Activations ends up empty.
        // The counts come straight from the JSON, not from the list.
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
        return JsonSerializer.Deserialize(sample, AuthenticationExtensionsJsonContext.Default.LicenseStatusResponse);
    }

    /* ---------------------------------
     *        Credit Management
     * ---------------------------------
    */
    public static async ValueTask<CreditAllotmentResponse?> AddCreditsAsync(AddCreditRequest request)
    {
        // The request argument is not read; newBalance and the allotment fields are always these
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
        return JsonSerializer.Deserialize(sample, AuthenticationExtensionsJsonContext.Default.CreditAllotmentResponse);
    }

    public static async ValueTask<CreditBalanceResponse?> GetCreditBalanceAsync()
    {
        // Counts are taken as given. Here 500 added minus 25 spent matches 475, but nothing checks
        // that relation.
        var sample = """
        {
            "licenseId": "eae785e1-f917-488d-ad5b-5970e4e214f1",
            "currentCreditBalance": 475,
            "totalCreditsAddedAllTime": 500,
            "totalCreditsSpentAllTime": 25
        }
        """;
        
        _ = JsonDocument.Parse(sample);
        return JsonSerializer.Deserialize(sample, AuthenticationExtensionsJsonContext.Default.CreditBalanceResponse);
    }
}
