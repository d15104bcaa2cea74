/*
 * Serializes an object to indented JSON, with optional camelCase property names and an encoder
 * that accepts all Unicode ranges, and logs the update file name before serializing.
 */
using SYSAFEN.Identity.Service.Constant;
using Serilog;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Unicode;

namespace SYSAFEN.Identity.Service.Util;

public static class JsonUtil
{
    private static string ToJSON(object source, bool useCamelCase = false, bool escape = false)
    {
        JsonSerializerOptions options = new JsonSerializerOptions();
        options.WriteIndented = true;
        // A null policy keeps property names exactly as they are declared.
        options.PropertyNamingPolicy = useCamelCase ? JsonNamingPolicy.CamelCase : null;

        if (escape)
        {
            options.Encoder = JavaScriptEncoder.Create(UnicodeRanges.All);
        }

        Log.Information("{$jsonFile} will be created", Constant.Constants.File.UpdateJSON);

        return JsonSerializer.Serialize(source, options);
    }
}
