using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Identity.Http;

public sealed partial class AuthHttpClient
{
    /// <summary>
    /// JSON as the identity server writes it: camelCase names, read case-insensitively, enums as
    /// their names.
    /// </summary>
    public static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web)
    {
        Converters = { new JsonStringEnumConverter() }
    };
}
