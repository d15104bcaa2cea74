namespace DorvoZa.Identity.Domain.ValueObjects
{
    /// <summary>An organization's postal address; Organization only stores it.</summary>
    public record Address;
}
