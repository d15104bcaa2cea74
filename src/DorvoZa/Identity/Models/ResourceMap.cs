using System.Collections.ObjectModel;

namespace DorvoZa.Identity.Models;

/// <summary>
/// Lookup of the downloadable resources; Resources lists every entry, and the membership download
/// saves to MembershipDataPath.
/// </summary>
internal static class ResourceMap
{
    /// <summary>
    /// Endpoint configuration for retrieving a user's memberships, read from Credentials at each use.
    /// </summary>
    public static Resource MembershipsResource => new()
    {
        OnlineFirst = false,
        Url = Credentials.MembershipsUrl,
        Path = Credentials.MembershipDataPath,
        Headers = []
    };

    /// <summary>
    /// Built from MembershipsResource.
    /// </summary>
    public static ReadOnlyCollection<Resource> Resources =>
    [
        MembershipsResource
    ];
}
