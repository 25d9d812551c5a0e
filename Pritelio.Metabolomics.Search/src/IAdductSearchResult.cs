/*
 * One adduct form found for a searched feature: its name, measured neutral mass and settable MS/MS
 * fragment matches.
 */
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    public interface IAdductSearchResult
    {
        ISearchableFeature Feature { get; }

        double? MeasuredNeutralMass { get; }

        string AdductName { get; }

        IEnumerable<IMsmsFragmentMatch> MatchedMsms { get; set; }
    }
}
