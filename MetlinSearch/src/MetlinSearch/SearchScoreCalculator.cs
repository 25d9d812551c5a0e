namespace MetlinSearch
{
    using System.Collections.Generic;
    using System.Linq;
    using Pritelio.Metabolomics.Search;

    /// <summary>
    /// Generates the scores of a search based on the mass difference averages from the imported file
    /// </summary>
    internal class SearchScoreCalculator : AdductedCompoundScoresCalculator
    {
        /// <summary>
        /// Mass difference of the imported list.
        /// </summary>
        private readonly double deltaMass;

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchScoreCalculator"/> class.
        /// </summary>
        /// <param name="matches">The matched features by this calculator.</param>
        public SearchScoreCalculator(IEnumerable<MatchedFeatureIdentification> matches) :
            this(matches.First(), matches)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SearchScoreCalculator"/> class.
        /// </summary>
        /// <param name="first">An item of the <paramref name="matches"/>.</param>
        /// <param name="matches">The matched features by this calculator.</param>
        private SearchScoreCalculator(MatchedFeatureIdentification first, IEnumerable<MatchedFeatureIdentification> matches) :
            base(first.Compound, first.Identification.CompoundIdentification, false, false, matches.SelectMany(m => m.AdductSearchResults))
        {     
            // Averaged over all matches once at construction; e.g. deltas 0.002 and 0.004 give
            // 0.003. Later changes to the matches are not seen.
            deltaMass = matches.Average(m => m.Identification.DeltaMass(m.Feature));
        }

        /// <summary>
        /// Calculate the mass difference.
        /// </summary>
        /// <returns>Specified precalculated <see cref="deltaMass"/>.</returns>
        protected override double? DeltaMass()
        {
            return deltaMass;
        }
    }
}
