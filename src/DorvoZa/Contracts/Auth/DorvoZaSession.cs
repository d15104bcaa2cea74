using System.Security.Claims;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace DorvoZa.Contracts.Auth;

/// <summary>Where a login came from.</summary>
public enum LoginSource
{
    BattleNet,
    Google,
    Discord,
    Steam,
    Blizzard
}

/// <summary>A signed-in session: a short-lived access token and the refresh token that renews it.</summary>
public class DorvoZaSession
{
    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
    public DateTimeOffset ExpiresAt { get; set; }
}

/// <summary>What the server knows about a login: its claims, where it goes back to, its refresh token and source.</summary>
public class DorvoZaToken
{
    [JsonConverter(typeof(ClaimListConverter))]
    public List<Claim> Claims { get; set; } = [];
    public string DestinationUri { get; set; } = "";
    public string? RefreshToken { get; set; }
    public LoginSource Source { get; set; }
}

/// <summary>Claims as {type, value} pairs: a Claim itself refers back to its identity, which JSON cannot hold.</summary>
public class ClaimListConverter : JsonConverter<List<Claim>>
{
    public override List<Claim> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
        JsonSerializer.Deserialize<List<ClaimPair>>(ref reader, options)!.Select(c => new Claim(c.Type, c.Value)).ToList();

    public override void Write(Utf8JsonWriter writer, List<Claim> value, JsonSerializerOptions options) =>
        JsonSerializer.Serialize(writer, value.Select(c => new ClaimPair(c.Type, c.Value)), options);

    private record ClaimPair(string Type, string Value);
}

/// <summary>The Blizzard logins waiting for the WoW addon.</summary>
public class DorvoZaWowSession
{
    public List<WowLogin> WowSessions { get; set; } = [];
}

public class WowLogin
{
    /// <summary>The battle tag of the login.</summary>
    public string ClientToken { get; set; } = "";
    /// <summary>SHA-256 (hex) of the key that completes the login; the key itself is never listed.</summary>
    public string ServerToken { get; set; } = "";
}

public class TokenRequest
{
    public string AccessToken { get; set; } = "";
    public string RefreshToken { get; set; } = "";
}
