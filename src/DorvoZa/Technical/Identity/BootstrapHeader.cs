namespace DorvoZa.Technical.Identity;

/// <summary>
/// One HTTP header carried by a tunnelled <see cref="HandlerRequest"/> or <see cref="HandlerResponse"/>.
/// </summary>
public class BootstrapHeader
{
    public string Name { get; set; } = "";
    public string Value { get; set; } = "";
}
