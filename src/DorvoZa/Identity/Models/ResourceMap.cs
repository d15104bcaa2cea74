using System.Collections.ObjectModel;

namespace DorvoZa.Identity.Models;

/// <summary>
/// Lookup of the downloadable resources; Resources lists every entry, and the membership download
/// saves to MembershipDataPath.
/// </summary>
internal static class ResourceMap
{
    /// <summary>
    /// Endpoint configuration for retrieving a user's memberships.
    /// </summary>
    public static Resource MembershipsResource = new()
    {
        OnlineFirst = false,
        Url = "<response should not be read from file system>",
        Path = Credentials.MembershipDataPath,
        Headers = []
    };

    /// <summary>
    /// Built from MembershipsResource, so that field must be initialized above this one.
    /// </summary>
    public static readonly ReadOnlyCollection<Resource> Resources =
    [
        MembershipsResource
    ];
}
