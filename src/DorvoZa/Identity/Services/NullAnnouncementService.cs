/*
 * Supplies an IAnnouncementService implementation that declares no members of its own.
 */
using DorvoZa.Identity.Models;

namespace DorvoZa.Identity.Services;

public sealed class NullAnnouncementService : IAnnouncementService
{
}
