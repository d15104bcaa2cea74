namespace DorvoZa.Identity.Client.Credentials;

/// <summary>
/// Asks the user for the credentials passed on to the sign-in page
/// </summary>
public interface ICredentialService
{
	Task<UserCredentials> GetUserCredentialsAsync();
}

/// <summary>
/// User name and password the user entered
/// </summary>
public sealed record UserCredentials(string Username, string Password);
