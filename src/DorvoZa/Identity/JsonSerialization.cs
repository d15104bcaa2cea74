using System.Text.Json;

namespace DorvoZa.Identity;

/// <summary>
/// 全局 JSON 序列化选项。
/// </summary>
static class JsonSerialization
{
    /// <summary>
    /// 统一使用 camelCase，避免不同模块间字段命名漂移。
    /// </summary>
    public static readonly JsonSerializerOptions Options = new(JsonSerializerDefaults.Web);
}
