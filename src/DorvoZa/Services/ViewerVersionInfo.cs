/*
 * Holds the public version text, leading 'v' included, as a const that is copied into each caller
 * when that caller is compiled.
 */
namespace DorvoZa.Services;

public static class ViewerVersionInfo
{
    public const string PublicVersion = "v4.0.0";
}
