namespace DorvoZa.Identity.Database.Interfaces;

public interface IUserRepository
{
    /// <summary>Stamps the user's last login with the current time.</summary>
    Task UpdateLastLogin(string uid);
}
