/*
 * Accepts a formula only if every element in it is configured and its total count lies within that
 * element's range. Formulas that are null or cannot be parsed are rejected.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
	public class ElementalCompositionFilter
	{
		private readonly Dictionary<string, ElementConfiguration> elementsBySymbol;

		public ElementalCompositionFilter(IEnumerable<ElementConfiguration> elements)
		{
			elementsBySymbol = new Dictionary<string, ElementConfiguration>();

			foreach (var element in elements)
			{
				// If a symbol appears more than once, the last configuration for it wins.
				elementsBySymbol[element.Symbol] = element;
			}
		}

		public bool Matches(string formula)
		{
			if (formula == null)
			{
				return false;
			}

			var potentialElementCounts = FormulaParser.ParseFormula(formula);

			if (potentialElementCounts == null)
			{
				return false;
			}

			// Repeated symbols are summed first: CH3COOH parses to C, H, C, O, O, H and is checked
			// as C2 H4 O2.
			foreach (var element in potentialElementCounts.GroupBy(s => s.Symbol)
				.Select(s => new ElementWithCount(s.Key, s.Sum(z => z.Count))))
			{
				ElementConfiguration configuration;
				// Only elements in the formula are checked, so a configured element with minimum 1
				// that is absent from the formula does not cause rejection.
				if (!elementsBySymbol.TryGetValue(element.Symbol, out configuration))
				{
					return false;
				}

				if (element.Count < configuration.MinimumCount || element.Count > configuration.MaximumCount)
				{
					return false;
				}
			}

			return true;
		}
	}

}
