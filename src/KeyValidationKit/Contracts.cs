using System.Text.Json.Serialization;

namespace KeyValidationKit;

public class ActivationRequest
{
}

public class ActivationResponse
{
    public string Token { get; set; } = string.Empty;
    public string? RefreshToken { get; set; }
    public Guid KeyId { get; set; }
    public bool IsEncrypted { get; set; }
}

public class AddCreditRequest
{
}

public class CreditAllotmentResponse
{
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
    public int NewBalance { get; set; }
}

public class PubKeyResponse
{
    [JsonPropertyName("key_id")]
    public string KeyId { get; set; } = string.Empty;
    [JsonPropertyName("alg")]
    public string Alg { get; set; } = string.Empty;
    [JsonPropertyName("use")]
    public string Use { get; set; } = string.Empty;
}

[JsonSourceGenerationOptions(PropertyNameCaseInsensitive = true)]
[JsonSerializable(typeof(ActivationResponse))]
[JsonSerializable(typeof(LicenseResponse))]
[JsonSerializable(typeof(LicenseStatusResponse))]
[JsonSerializable(typeof(CreditAllotmentResponse))]
[JsonSerializable(typeof(CreditBalanceResponse))]
internal partial class AuthenticationServiceJsonContext : JsonSerializerContext;
