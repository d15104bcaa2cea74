using System.Security.Claims;
using Microsoft.AspNetCore.Identity;
using Microsoft.EntityFrameworkCore;

namespace Identity.Identity;

#pragma warning disable CS1591
/// <summary>
///     Anmeldedaten und Claims der QuickAuth-Endpunkte.
/// </summary>
public partial class QuickAuthController
{
    private IEnumerable<Claim> GetClaimsByClient(MwlClient? client) =>
        client is null ? [] : _tokenClaimsService.GetClientClaims(client);

    /// <summary>
    ///     Prüft Benutzername und Passwort (Formularfelder username, password); bei Erfolg ist der Benutzer der
    ///     angemeldete Benutzer der Anfrage, sonst 401.
    /// </summary>
    private async Task<MwlUser> AuthenticateUserAsync()
    {
        var form = await _request.ReadFormAsync();
        string? login = form["username"], password = form["password"];
        var db = _request.HttpContext.RequestServices.GetRequiredService<MwlDBContext>();
        var user = string.IsNullOrEmpty(login) ? null : await db.Users.FirstOrDefaultAsync(u => u.Login == login);

        if (user?.PasswordHash is null || string.IsNullOrEmpty(password) ||
            new PasswordHasher<MwlUser>().VerifyHashedPassword(user, user.PasswordHash, password) == PasswordVerificationResult.Failed)
        {
            throw new BadHttpRequestException("Ungültiger Benutzername oder Passwort", StatusCodes.Status401Unauthorized);
        }

        _request.HttpContext.User = new ClaimsPrincipal(new ClaimsIdentity(_tokenClaimsService.GetUserClaims(user), "QuickAuth"));
        return user;
    }

    private static Task<int> CountReservationsAsync(MwlDBContext db, MwlUser user) =>
        db.Reservations.CountAsync(r => r.UserId == user.Id);

    /// <summary>
    ///     Vergleicht ClientId und ClientSecret der Anfrage mit dem gespeicherten Client; sonst 401.
    /// </summary>
    private void ValidateCredentials(string name, object credentials)
    {
        var type = credentials.GetType();
        var clientId = type.GetProperty("ClientId")?.GetValue(credentials) as string;
        var clientSecret = type.GetProperty("ClientSecret")?.GetValue(credentials) as string;
        var client = _client.GetClientAsync(clientId).GetAwaiter().GetResult();

        if (client?.Secret is null || client.Secret != clientSecret)
        {
            throw new BadHttpRequestException($"{name} ungültig", StatusCodes.Status401Unauthorized);
        }
    }
}
