using DorvoZa.Identity.Errors;

namespace DorvoZa.Identity.Models;

/// <summary>
/// A value on success, or the error and its text on failure.
/// </summary>
public sealed class ValidationResult<T>
{
    public bool IsValid { get; private init; }
    public T? Value { get; private init; }
    public SocketErrors? Error { get; private init; }
    public string? Message { get; private init; }

    public static ValidationResult<T> Pass(T value) => new() { IsValid = true, Value = value };

    public static ValidationResult<T> Fail(SocketErrors error, string? message = null) =>
        new() { Error = error, Message = message };
}
