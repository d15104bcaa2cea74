/*
 * Declares a static class with no members.
 */
namespace SYSAFEN.Identity.Service.Util;

public static class NumberUtil
{
}
