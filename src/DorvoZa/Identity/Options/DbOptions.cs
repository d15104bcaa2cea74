/*
 * Declares a source-generated, culture-invariant regex that reuses Constants.IsUserNameLetterOnly,
 * so it accepts only names of two or more ASCII letters.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Text.RegularExpressions;
using DorvoZa.Identity.Configs;

namespace DorvoZa.Identity.Options;

public partial class DbOptions
{
    [GeneratedRegex(Constants.IsUserNameLetterOnly, RegexOptions.Compiled | RegexOptions.CultureInvariant)]
    private static partial Regex LetterOnlyRegex();
}
