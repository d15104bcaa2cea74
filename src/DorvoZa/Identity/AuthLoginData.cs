/*
 * Holds a login request's optional URL and the provider name as plain strings.
 */
namespace DorvoZa.Identity;

public record AuthLoginData(string? Url, string Provider);
