using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A measured compound, as a group of adducted features, that the search identifies.
    /// </summary>
    public interface ISearchableAdductedCompound
    {
        IEnumerable<ISearchableFeature> AdductedFeatures { get; }

        /// <summary>
        /// Null when the neutral mass is not known and must come from the adducts.
        /// </summary>
        double? NeutralMass { get; }

        IIsotopeDistribution IsotopeDistribution { get; }

        TimeSpan RetentionTime { get; }

        bool IncludeInSearch { get; }

        /// <summary>
        /// The measured CCS of one of the compound's features, null when it has none.
        /// </summary>
        double? Ccs(ISearchableFeature feature);
    }
}
