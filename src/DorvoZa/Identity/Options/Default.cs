using DorvoZa.Identity.Configs;

namespace DorvoZa.Identity.Options
{
    /// <summary>
    /// Default values the option classes build on.
    /// </summary>
    public static class Default
    {
        public const string LetterOnlyRegexPattern = Constants.IsUserNameLetterOnly;
    }
}
