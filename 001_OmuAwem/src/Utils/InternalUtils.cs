/*
 * Turns a PascalCase name into words by inserting a space at capital-run, lower-to-upper and
 * letter-to-non-letter boundaries.
 */
using System.Text.RegularExpressions;

namespace Omu.Awem.Utils
{
    internal static class InternalUtils
    {
        public static string SplitByCapLetter(string s)
        {
    
            Regex splitByCapLetterRegex = new Regex(@"
                (?<=[A-Z])(?=[A-Z][a-z]) |
                 (?<=[^A-Z])(?=[A-Z]) |
                 (?<=[A-Za-z])(?=[^A-Za-z])", RegexOptions.IgnorePatternWhitespace);

            // "HTMLParser2" becomes "HTML Parser 2".
            return splitByCapLetterRegex.Replace(s, " ");
        }
    }
}
