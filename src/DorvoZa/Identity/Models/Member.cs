namespace DorvoZa.Identity.Models;

public class Member
{
    public string Id { get; set; } = "";
    public string? Name { get; set; }
    public bool IsDebugger { get; set; }
}
