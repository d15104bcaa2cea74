/*
 * Wraps one OidcClient LoginResult in a record, so it travels as a single value.
 */
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity.Models;

public record TokenResult(LoginResult loginResult);
