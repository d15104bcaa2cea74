namespace DorvoZa.Identity.Core;

/// <summary>One app entry of _apps.json.</summary>
public class AppInfo
{
    public string? Name { get; set; }
}
