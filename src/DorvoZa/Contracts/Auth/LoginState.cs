namespace DorvoZa.Contracts.Auth;

/// <summary>A login sent to an outside sign-in page and not yet come back (PKCE verifier, redirect and destination).</summary>
public record PendingLogin(LoginSource Source, string State, string Verifier, string RedirectUri, string Destination);

/// <summary>An outside account that signed in: its source, id, display name and battle tag (Blizzard only).</summary>
public record ProviderLogin(LoginSource Source, string ExternalId, string? Name, string? BattleTag, string Destination);

/// <summary>A finished login waiting on the stack for its client; <see cref="StateKey"/> fetches it once.</summary>
public record StackData(string StateKey);

/// <summary>A verified Steam login: the Steam id and where the login goes back to.</summary>
public record SteamLoginResult(string Token, string Uri);
