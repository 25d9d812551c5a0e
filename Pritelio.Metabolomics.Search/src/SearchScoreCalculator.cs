using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// Scores a candidate against the neutral mass measured for the searched compound.
    /// </summary>
    public class SearchScoreCalculator : AdductedCompoundScoresCalculator
    {
        private readonly double measuredNeutralMass;

        public SearchScoreCalculator(ISearchableAdductedCompound searchableCompound, IPossibleCompoundIdentification identifiedCompound, bool calculateRetentionTimeScore, bool calculateCcsScore, double measuredNeutralMass, IEnumerable<IAdductSearchResult> adductSearchResults)
            : base(searchableCompound, identifiedCompound, calculateRetentionTimeScore, calculateCcsScore, adductSearchResults)
        {
            this.measuredNeutralMass = measuredNeutralMass;
        }

        /// <summary>
        /// Null when the identified compound has no neutral mass.
        /// </summary>
        protected override double? DeltaMass()
        {
            return this.measuredNeutralMass - this.IdentifiedCompound.NeutralMass;
        }
    }
}
