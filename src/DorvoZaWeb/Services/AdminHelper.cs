namespace DorvoZaWeb.Services;

public static class AdminHelper
{
    /// <summary>
    /// An administrator has the role "admin" (any case), or is the setup's initial account (e-mail compared
    /// ignoring case).
    /// </summary>
    public static bool IsZalvaliaAdmin(string? role, string? email, string? initialEmail)
    {
        if (string.Equals(role, "admin", StringComparison.OrdinalIgnoreCase)) return true;
        return !string.IsNullOrWhiteSpace(initialEmail) && string.Equals(email, initialEmail, StringComparison.OrdinalIgnoreCase);
    }
}
