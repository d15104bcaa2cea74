/*
 * Holds the auth server's account reply and derives a subscription kind from its list of
 * subscription strings.
 */
using System.Collections.Immutable;

namespace DorvoZa.Identity;

public enum SubscriptionType
{
    A,
    B
}

public record AuthMe(string AccessToken,
    string? Email,
    ImmutableArray<string>? SubscriptionTypes,
    bool? IsPurchased)
{
    /// <summary>
    /// A wins when the list holds close-source-access, else B when any entry starts with donation-,
    /// else null; a null list gives null, so [donation-gold] gives B.
    /// </summary>
    public readonly SubscriptionType? ClosedSourceSubscription =
        SubscriptionTypes?.Contains("close-source-access") == true
            ? SubscriptionType.A
            : SubscriptionTypes?.Any(item => item.StartsWith("donation-")) == true
                ? SubscriptionType.B
                : null;
}
