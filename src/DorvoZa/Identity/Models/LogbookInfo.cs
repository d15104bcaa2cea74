using System.Text.Json.Serialization;
using DorvoZa.Identity.Configuration;

namespace DorvoZa.Identity.Models;

/// <summary> Minimal representation of a logbook returned by the logbook service </summary>
public class LogbookInfo
{
    [JsonPropertyName("id")]
    public int Id { get; set; }

    [JsonPropertyName("slug")]
    public string? Slug { get; set; }

    [JsonPropertyName("title")]
    public string Title { get; set; } = "";

    /// <summary>
    /// Never serialized, so the key is neither read from nor written to the logbook service JSON.
    /// </summary>
    [JsonIgnore]
    public string? ApiKey { get; set; }

    /// <summary>
    /// Built from the server address and Id, so Id must be set first.
    /// </summary>
    public string Location => $"{IdentityServiceOptions.BaseServerAddress}/logbook/{Id}";
}
