/*
 * Guesses an adduct name from an MSP supplement record by scanning the fields in a fixed order. It
 * takes the first value, in the first field, that the shared parser reports as containing an
 * adduct name, then extracts the name from it. It returns an empty string when no field qualifies.
 */
using System.Collections.Generic;
using System.Linq;
using Pritelio.Metabolomics.Search;

namespace Pritelio.Metabolomics.Search
{
	public static class CompoundSupplementAdductGuesser
	{
		/// <summary>
		/// The order of this list is the priority order: a match in synon wins over one in
		/// comments.
		/// </summary>
		static readonly IEnumerable<string> fieldsThatMightContainAdductName = new[] {"synon", "precursor_type", "name", "comments"};
		static readonly AdductNameParser adductNameParser = new AdductNameParser();
		
		public static string GuessAdduct(this MspCompoundSupplement supplement)
		{
			var adductNameContainingSectionOfRecord =
				fieldsThatMightContainAdductName.Select(x => supplement.GetField(x).FirstOrDefault(ContainsAdductName)).FirstOrDefault(x => x != null);
			
			if (adductNameContainingSectionOfRecord == null)
			{
				return string.Empty;
			}
			return ExtractAdductName(adductNameContainingSectionOfRecord);
		}
		
		static bool ContainsAdductName(string input)
		{
			return adductNameParser.ContainsAdductName(input);
		}

		static string ExtractAdductName(string input)
		{
			return adductNameParser.ExtractAdductName(input);
		}
	}
}
