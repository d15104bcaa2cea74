// Stands in for the OEErestyleClient library's WebRequestHelper (not available as a package):
// only the members AuthenticationApi calls.
using System.Text.Json;

namespace OEErestyleClient
{
    public static class WebRequestHelper
    {
        /// <summary>The request option naming the key a request is to be encrypted with.</summary>
        public static readonly HttpRequestOptionsKey<string> EncryptionKeyId = new("EncryptionKeyId");

        /// <summary>True when the body is a JSON object carrying an "error" member.</summary>
        public static bool IsResponseError(string json)
        {
            try
            {
                using var doc = JsonDocument.Parse(json);
                return doc.RootElement.ValueKind == JsonValueKind.Object && doc.RootElement.TryGetProperty("error", out _);
            }
            catch (JsonException)
            {
                return false;
            }
        }

        /// <summary>error_description when there is one, else error.</summary>
        public static string GetErrorMessageFromResponse(string json)
        {
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            if (root.TryGetProperty("error_description", out var d) && d.ValueKind == JsonValueKind.String) return d.GetString()!;
            return root.TryGetProperty("error", out var e) ? e.ToString() : "unknown error";
        }
    }
}
