namespace DorvoZa.Identity.Models;

/// <summary>The membership resource: the user's memberships, each a category of projects.</summary>
public class MembershipModel
{
    public List<Category> Memberships { get; set; } = [];
}

public class Category
{
    public string Name { get; set; } = "";
    public bool Active { get; set; }
    public List<Project> Projects { get; set; } = [];
}

public class Project
{
    public string Name { get; set; } = "";
    public bool Active { get; set; }
}

/// <summary>A DorvoZa tool: an active membership with its active projects.</summary>
public class Tool
{
    public Category Category { get; set; } = new();
    public List<Project> Projects { get; set; } = [];
}

public static class CategoryMap
{
    public static IEnumerable<Category> GetActive(IEnumerable<Category> memberships) => memberships.Where(m => m.Active);
}

public static class ProjectMap
{
    public static IEnumerable<Project> GetActive(string category, IEnumerable<Project> projects) => projects.Where(p => p.Active);
}

public enum AuthMode
{
    SSO,
    Standard
}

public class LoginInput
{
    public string Email { get; set; } = "";
    public string Password { get; set; } = "";
}

public enum TokenType
{
    AccessToken,
    RefreshToken
}

public static class TokenTypeExtensions
{
    /// <summary>The OAuth token_type_hint value.</summary>
    public static string ToValue(this TokenType type) => type == TokenType.AccessToken ? "access_token" : "refresh_token";
}
