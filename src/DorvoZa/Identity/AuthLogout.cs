/*
 * An empty record with no members, listed in the JSON context for serialization.
 */
namespace DorvoZa.Identity;

public record AuthLogout;
