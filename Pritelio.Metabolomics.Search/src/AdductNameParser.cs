/*
 * Detects bracketed adduct notation such as "[M+H]+" or "[2M-H]2-" in text and extracts the
 * bracket contents; the character classes "[+|-]" also accept "|".
 */
using System.Text.RegularExpressions;

namespace Pritelio.Metabolomics.Search
{
    public class AdductNameParser
    {
        private static readonly Regex adductNameRegEx =  new Regex(@"\[(?<adductName>[0-9]?(M|Cat|An)([+|-].+?)?)\]\(?[0-9]?[+|-]\)?",
                                                                   RegexOptions.Compiled);
        public bool ContainsAdductName(string input)
        {
            return adductNameRegEx.IsMatch(input);
        }
        /// <summary>
        /// When nothing matches, the group's text is the empty string, so callers get "" rather
        /// than null.
        /// </summary>
        public string ExtractAdductName(string input)
        {
            var match = adductNameRegEx.Match(input);
            return match.Groups["adductName"].ToString();
        }
    }
}
