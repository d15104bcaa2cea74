/*
 * Turns a profile JSON file into an OAuthConfig. FromFilePathAsync reads the whole file,
 * deserializes it with default options and returns the object. Any read or parse error escapes to
 * the caller.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity
{
    // Strongly-typed model for profile JSON. JsonPropertyName maps JSON property names.
    public class OAuthConfig
    {
        /// <summary>
        /// Default options match names case-sensitively, so keys must be written exactly as given
        /// here, and absent keys stay null.
        /// </summary>
        [JsonPropertyName("authority")]
        public string? Authority { get; set; }

        [JsonPropertyName("client_id"), JsonInclude]
        public string? ClientId { get; set; }

        [JsonPropertyName("redirect_uri")]
        public string? RedirectUri { get; set; }

        [JsonPropertyName("post_logout_redirect_uri")]
        public string? PostLogoutRedirectUri { get; set; }

        [JsonPropertyName("response_type")]
        public string? ResponseType { get; set; }

        [JsonPropertyName("response_mode")]
        public string? ResponseMode { get; set; }

        [JsonPropertyName("scope")]
        public string? Scope { get; set; }
    }

    public static class OAuthConfigExtensions
    {
        // Loads and deserializes a profile file.
        public static async Task<OAuthConfig> FromFilePathAsync(string filePath)
        {
            try
            {
                var jobj = File.ReadAllText(filePath);

                var parent = JsonSerializer.Deserialize<OAuthConfig>(jobj);
                // A file holding only the literal null deserializes to null, and that becomes an
                // InvalidOperationException.
                return parent ?? throw new InvalidOperationException("Failed to deserialize OAuth profile.");
            }
            catch (Exception ex)
            {
                throw; // preserve original exception context
            }
        }
    }
}
