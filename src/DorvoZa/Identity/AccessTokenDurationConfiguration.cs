namespace DorvoZa.Identity;

/// <summary>
/// How long an access token lives, and how far ahead of its expiry it is renewed.
/// </summary>
public static class AccessTokenDurationConfiguration
{
    public static TimeSpan SteadyStateExpirationMinutes { get; } = TimeSpan.FromMinutes(60);

    public static TimeSpan AnticipationExtensionMinutes { get; } = TimeSpan.FromMinutes(5);
}
