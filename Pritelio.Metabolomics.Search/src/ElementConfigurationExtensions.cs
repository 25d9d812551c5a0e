/*
 * Formats element configurations as readable text for describing a search. The truncated form
 * keeps only the first few elements and appends how many were left out.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Waters.Lib.Chemistry.Molecule;

namespace Pritelio.Metabolomics.Search
{
	public static class ElementConfigurationExtensions
	{
		public static string ToSearchDescription(this IEnumerable<ElementConfiguration> composition, string elementSeparator = " ", bool includeRange = true, string labelSeparator = ": ")
		{
			// With the defaults, {C 1-10, H 0-20} becomes "C: 1-10 H: 0-20"; with includeRange
			// false it becomes "C H". The invariant culture keeps the numbers independent of the
			// locale.
			return string.Join(elementSeparator, composition.Select(
				element => string.Format(
					CultureInfo.InvariantCulture, includeRange ?
						"{0}{3}{1}-{2}" : "{0}",
					element.Symbol, element.MinimumCount, element.MaximumCount, labelSeparator)));
		}

		public static string ToTruncatedSearchDescription(this IEnumerable<ElementConfiguration> composition, string elementSeparator = " ", bool includeRange = true, string labelSeparator = ": ", int elementsToShow = 8)
		{
			// Count enumerates the sequence, and it may run twice more below, so a lazy source is
			// evaluated several times.
			if (composition.Count() <= elementsToShow)
			{
				return composition.ToSearchDescription(elementSeparator, includeRange, labelSeparator);
			}
			else {
				// For example, 10 elements with the default of 8 give the first eight, then " and
				// 2 more".
				return composition.Take(elementsToShow).ToSearchDescription(elementSeparator, includeRange, labelSeparator)
					 + elementSeparator
					 + "and "
					 + (composition.Count() - elementsToShow)
					 + " more";
			}
		}
	}
}
