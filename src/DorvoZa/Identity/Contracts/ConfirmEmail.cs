/*
 * Data carried by an email confirmation, sent as JSON fields code and state.
 */
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Contracts;

public record ConfirmEmail(
    [property:JsonPropertyName("code")]
    string? Code,
    [property:JsonPropertyName("state")]
    string? State
);
