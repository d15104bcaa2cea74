using System.Net.Http.Json;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity;

/// <summary>
/// Client of the payment provider's recurring-payment ("autopay") setups. Its HttpClient carries the API
/// address and key (configuration section "Revolut": ApiUrl, ApiKey).
/// </summary>
public class RevolutService(HttpClient http)
{
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter(JsonNamingPolicy.SnakeCaseLower) }
    };

    public async Task<List<RevolutPaymentSetup>> GetAllCustomerPaymentSetupsAsync() =>
        await http.GetFromJsonAsync<List<RevolutPaymentSetup>>("payment-setups", Json) ?? new();

    public async Task CancelPaymentSetupAsync(string setupId) =>
        (await http.PostAsync($"payment-setups/{Uri.EscapeDataString(setupId)}/cancel", null)).EnsureSuccessStatusCode();
}

public class RevolutPaymentSetup
{
    public string Id { get; set; } = "";
    public RevolutSetupState State { get; set; }
}

public enum RevolutSetupState
{
    Pending,
    Active,
    Cancelled,
}
