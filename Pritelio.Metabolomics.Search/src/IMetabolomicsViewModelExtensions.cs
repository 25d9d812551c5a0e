/*
 * Returns, as an array, the searchable compounds marked IncludeInSearch, treating a null compound
 * collection as empty so the result is never null.
 */
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
	public static class IMetabolomicsViewModelExtensions
	{
		public static ISearchableAdductedCompound[] GetCompoundsToSearch(this IMetabolomicsViewModel viewModel)
		{
			return (viewModel.SearchableCompounds ?? Enumerable.Empty<ISearchableAdductedCompound>())
				.Where(c => c.IncludeInSearch).ToArray();
		}
	}
}
