/*
 * Pairs a provider name with the path of its profile file.
 */
namespace DorvoZa.Identity
{
    public class OAuthProfile
    {
        required public string Name { get; set; }
        required public string ProfileFile { get; set; }
    }
}
