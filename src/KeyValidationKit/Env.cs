namespace KeyValidationKit;

/// <summary>
/// Settings of the kit, read from environment variables.
/// </summary>
public static class Env
{
    /// <summary>
    /// Address of the validation server (KVK_VALIDATION_SERVER); there is no default.
    /// </summary>
    public static string ValidationServer =>
        Environment.GetEnvironmentVariable("KVK_VALIDATION_SERVER")
        ?? throw new InvalidOperationException("KVK_VALIDATION_SERVER is not set.");

    /// <summary>
    /// Production mode (HTTPS and signed identity tokens required) unless KVK_PRODUCTION is "false".
    /// </summary>
    public static bool Production =>
        !string.Equals(Environment.GetEnvironmentVariable("KVK_PRODUCTION"), "false", StringComparison.OrdinalIgnoreCase);

    /// <summary>
    /// Password of the secrets store (KVK_SECRETS_PASSWORD).
    /// </summary>
    public static string Password => Environment.GetEnvironmentVariable("KVK_SECRETS_PASSWORD") ?? string.Empty;

    /// <summary>
    /// Version of this assembly.
    /// </summary>
    public static string Version => typeof(Env).Assembly.GetName().Version?.ToString() ?? "1.0.0";
}
