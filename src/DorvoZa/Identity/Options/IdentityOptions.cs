/*
 * Declares a source-generated regex built from Default.LetterOnlyRegexPattern, with
 * RegexOptions.Compiled.
 */
using System.Text.RegularExpressions;

namespace DorvoZa.Identity.Options
{
    public partial class IdentityOptions
    {
        [GeneratedRegex(Default.LetterOnlyRegexPattern, RegexOptions.Compiled)]
        private static partial Regex LetterOnlyRegex();
    }
    
}
