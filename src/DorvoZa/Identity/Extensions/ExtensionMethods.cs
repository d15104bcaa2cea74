/*
 * Returns the first number found in a string as text, reading commas as decimal points, or an
 * empty string when none is found.
 */
using System;
using System.Text.RegularExpressions;

namespace DorvoZa.Identity.Extensions;

public static class ExtensionMethods
{
    public static string CheckInputRegex(this string text)
    {
        text = text.Replace(',', '.');

        // For example "t=-3,50 kg" yields "-3.50", and ".5" stays ".5".
        var regex = new Regex(@"(-?)(((((([0-9])+)(\.)([0-9])+)|(((\.)([0-9])+)))|(([0-9])+)))");
        Match match = regex.Match(text);

        string parsedValue = "";

        if (match.Success) parsedValue = match.Value;

        return parsedValue;
    }
}
