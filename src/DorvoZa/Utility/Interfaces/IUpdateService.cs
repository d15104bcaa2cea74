using Operations;

namespace DorvoZa.Utility.Interfaces;

/// <summary>Updates a user's account data after a username change.</summary>
public interface IUpdateService
{
    /// <summary>Sets the username the user goes by under each of the given licences the user holds.</summary>
    Task UpdateUser(string uid, string username, List<LicenseType> activeLicenses, string userId);
}
