using System.Text.Json;

namespace DorvoZa.Contracts.Configure;

/// <summary>A configure request shipped to DorvoZaVM; SessionController fills it.</summary>
public sealed class ConfigureRequest
{
}

public static class ConfigureJson
{
    public static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);
}
