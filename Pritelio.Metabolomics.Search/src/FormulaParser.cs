/*
 * Turns formula text into element and count pairs by normalising it in a fixed order. It first
 * removes bracketed isotope numbers, then replaces solvent abbreviations, then unwraps charged
 * groups, then expands bracketed groups, then removes charge signs. The result must then consist
 * only of element symbols with optional counts. Otherwise ParseFormula returns null. The pairs are
 * yielded lazily, so the same symbol may appear more than once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Waters.Lib.Chemistry.Molecule;

namespace Pritelio.Metabolomics.Search
{
	public static class FormulaParser
	{
		private const string regExCountString = @"[0-9]*";
		/// <summary>
		/// Matching is greedy on an optional lowercase letter, so "Co" reads as one symbol, not C
		/// followed by O.
		/// </summary>
		private const string regExElementSymbolString = @"[A-Z][a-z]?";
		private const string regexChargeString = @"[\+\-\=]";
		private const string regexGroupStartString = @"[\(\[]";
		private const string regexGroupEndString = @"[\)\]]";


		private const string regExElementsString = regExElementSymbolString + regExCountString;

		/// <summary>
		/// One or more element tokens are required, so an empty result or a lowercase start fails
		/// validation.
		/// </summary>
		static readonly Regex validateRegex = new Regex("^(" + regExElementsString + ")+$", RegexOptions.Compiled);

		static readonly Regex elementRegex = new Regex(regExElementsString, RegexOptions.Compiled);
		static readonly Regex beginsWithElementSymbolRegex = new Regex(@"^" + regExElementSymbolString, RegexOptions.Compiled);
		static readonly Regex bracketedRegex = new Regex(regexGroupStartString + "(" + regExElementsString + ")+" + regexGroupEndString, RegexOptions.Compiled);
		static readonly Regex bracketedWithCountRegex = new Regex(regexGroupStartString + "(" + regExElementsString + ")+" + regexGroupEndString + regExCountString, RegexOptions.Compiled);
		static readonly Regex subsectionCountRegex = new Regex(regExCountString + "$", RegexOptions.Compiled);
		static readonly Regex chargeRegex = new Regex(regexChargeString + regExCountString, RegexOptions.Compiled);

		/// <summary>
		/// Turns a charged group such as "([C2H4]+)3" into "(C2H4)3" so the bracket expansion can
		/// handle it.
		/// </summary>
		static readonly Regex groupedChargeRegex = new Regex(string.Format(@"\(\[(?<formula>[^\]]+)\]{0}\)(?<count>{1})",
			regexChargeString + regExCountString, regExCountString));

		static readonly Regex isotopeRegex = new Regex(@"\[[0-9]+\]", RegexOptions.None);

		public static IEnumerable<ElementWithCount> ParseFormula(string value)
		{
			// Removes markers such as "[13]" in "[13]C", leaving "C".
			value = isotopeRegex.Replace(value, string.Empty);
			value = ReplacePseudoElements(value);
			value = groupedChargeRegex.Replace(value, m => string.Format(@"({0}){1}", m.Groups["formula"].Value, m.Groups["count"].Value));
			value = ExpandBrackets(value);
			value = chargeRegex.Replace(value, string.Empty);

			if (!validateRegex.Match(value).Success)
			{
				return null;
			}

			// FindElementCounts is an iterator, so matching happens again on each enumeration.
			return FindElementCounts(value);
		}

		static IEnumerable<ElementWithCount> FindElementCounts(string value)
		{
			var elementMatch = elementRegex.Match(value);

			while (elementMatch.Success)
			{
				var elementSymbol = beginsWithElementSymbolRegex.Match(elementMatch.Value);
				var elementCount = ParseCount(elementMatch);
				yield return new ElementWithCount(elementSymbol.Value, elementCount);
				elementMatch = elementMatch.NextMatch();
			}
		}

		public static string ReplacePseudoElements(string formula)
		{
			return formula
				.Replace("ACN", "CH3CN")
				.Replace("DMSO", "C2H6OS")
				.Replace("TFA", "CF3CO2H")
				.Replace("FA", "HCO2H")
				.Replace("HAc", "CH3CO2H")
				.Replace("IsoProp", "C3H8O");
		}

		/// <summary>
		/// Only groups containing nothing but element tokens match, so the innermost group expands
		/// first. For example, "((CH2)2O)2" becomes "(CH2CH2O)2" and then "CH2CH2OCH2CH2O". A count
		/// of 0 removes the group, and a group without a count is kept once.
		/// </summary>
		private static string ExpandBrackets(string value)
		{
			var matches = bracketedWithCountRegex.Match(value);
			// A failed match has length 0, which ends the loop once no bracketed group is left.
			while (matches.Length > 0)
			{
				var section = bracketedRegex.Match(matches.Value).Value;
				// The first and last characters, the brackets themselves, are dropped.
				var subsection = section.Substring(1, section.Length - 2);
				var occurrences = ParseCount(matches);
				var sb = new StringBuilder(subsection.Length*occurrences);
				for (var i = 0; i < occurrences; i++)
				{
					sb.Append(subsection);
				}

				// Only this occurrence is replaced, so an identical group elsewhere keeps its own
				// count.
				value = value.Remove(matches.Index, matches.Length).Insert(matches.Index, sb.ToString());
				matches = bracketedWithCountRegex.Match(value);
			}

			return value;
		}

		private static int ParseCount(Match section)
		{
			var countMatch = subsectionCountRegex.Match(section.Value);
			// Trailing digits give the count, and no digits means 1: "C12" gives 12 and "H" gives
			// 1. A number too large for int makes int.Parse throw.
			return countMatch.Length > 0 ? int.Parse(countMatch.Value, CultureInfo.InvariantCulture) : 1;
		}
	}
}
