namespace SSOServer.Models;

/// <summary>
/// An access policy of an application; its name is the token's policy claim.
/// </summary>
public class Policy
{
    public string Name { get; set; } = null!;

    public override string ToString() => Name;
}
