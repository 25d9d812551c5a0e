/*
 * Pairs a searched compound with its adduct results and gives the theoretical CCS for any one
 * adduct.
 */
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    public interface IAdductedCompoundSearchResult
    {
        ISearchableAdductedCompound SearchableCompound { get; }

        IEnumerable<IAdductSearchResult> AdductSearchResults { get; }

        double? TheoreticalCcs(IAdductSearchResult adduct);
    }
}
