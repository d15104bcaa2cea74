/*
 * Holds the command and reply codes for authority control frames.
 */
namespace DorvoZa.Identity;

internal static class AuthorityControlWire
{
	internal const ushort Command = 12, Reply = 112;
}
