// Stand-in for the DorvoZa Cloud user service and its contracts (DorvoZa.Cloud.*), which are not part
// of this repository and not on this machine. It keeps the users and profiles it is given in memory,
// keyed by the provider's subject id, so provisioning calls run and can be read back.
using System.Collections.Concurrent;
using DorvoZa.Cloud.Server.Contracts;

namespace DorvoZa.Cloud.Server.Contracts
{
    public sealed record CreateUpdateUserRequest(Guid? Id, string ExternalId, string? UserName, string? Email, string? FirstName, string? LastName, string? PhoneNumber, bool IsDisabled, string? Locale);

    public sealed record CreateUpdateUserProfileRequest(Guid? Id, int ProfileType, string? DisplayName, string? FirstName, string? LastName, bool IsPublic, string? AvatarUrl);
}

namespace DorvoZa.Cloud.Extensions
{
    public static class CloudClient
    {
        private static readonly ConcurrentDictionary<string, CreateUpdateUserRequest> Users = new();
        private static readonly ConcurrentDictionary<string, CreateUpdateUserProfileRequest> Profiles = new();

        public static Task UpdateUserAsync(string sub, CreateUpdateUserRequest request)
        {
            Users[sub] = request;
            return Task.CompletedTask;
        }

        public static Task SyncProfileAsync(string sub, CreateUpdateUserProfileRequest request)
        {
            Profiles[sub] = request;
            return Task.CompletedTask;
        }

        /// <summary>The user last given for a subject id, or null.</summary>
        public static CreateUpdateUserRequest? FindUser(string sub) => Users.GetValueOrDefault(sub);
    }
}
