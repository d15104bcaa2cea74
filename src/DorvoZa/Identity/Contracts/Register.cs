/*
 * Registration request: email, password, client id and state.
 */
namespace DorvoZa.Identity.Contracts;

public record Register(
    string Email,
    string Password,
    string ClientId,
    string State
);
