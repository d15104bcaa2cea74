namespace SSOServer.Models;

/// <summary>
/// Organisation level of a user, parsed from the user id when a token is issued.
/// </summary>
public enum OrganisationLevel
{
}
