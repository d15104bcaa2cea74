/*
 * Defines immutable value records for a user's tokens and profile fields.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Security.Claims;
using Duende.IdentityModel.OidcClient;

namespace DorvoZa.Identity;

public record class StoredUserInfo(
    string Nickname,
    string NameIdentifier,
    string GivenName,
    string Email
);

public sealed record StoredUserCredential(string IDToken, string AccessToken);
/// <summary>
/// The Column attributes map each property to a named, ordered column, so NameIdentifier is stored
/// as Id and GivenName as Name.
/// </summary>
public sealed record StoredUserId(
    [property: Column("Nickname", Order = 0)]
    string Nickname,
    [property: Column("Id", Order = 1)]
    string NameIdentifier,
    [property: Column("Name", Order = 2)]
    string GivenName,
    [property: Column("Email", Order = 3)]
    string Email
);
