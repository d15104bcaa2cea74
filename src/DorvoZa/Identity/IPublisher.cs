namespace DorvoZa.Identity;

/// <summary>
/// Event publisher handed to <see cref="UserClient"/>; the client only keeps it.
/// </summary>
public interface IPublisher
{
}
