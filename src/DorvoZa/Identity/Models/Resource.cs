using System.Text.Json;

namespace DorvoZa.Identity.Models;

/// <summary>A downloadable resource: its address, where its body is saved and the headers it needs.</summary>
public class Resource
{
    public bool OnlineFirst { get; set; }
    public string? Url { get; set; }
    public string Path { get; set; } = "";
    public Dictionary<string, string> Headers { get; set; } = [];

    public Payload ToPayload(string content) => new(content);
}

/// <summary>A downloaded body.</summary>
public class Payload(string content)
{
    public string Content { get; } = content;

    /// <summary>No body, or an empty JSON array or object.</summary>
    public bool IsEmpty => string.IsNullOrWhiteSpace(Content) || Content.Trim() is "[]" or "{}" or "null";

    public bool IsValid
    {
        get
        {
            try { using var _ = JsonDocument.Parse(Content); return true; }
            catch (JsonException) { return false; }
        }
    }

    public T? Deserialize<T>() => JsonSerializer.Deserialize<T>(Content, JsonSerializerOptions.Web);
}
