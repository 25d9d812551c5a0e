/*
 * Accepts an experimental distribution only when a theoretical one exists and their similarity
 * score reaches the minimum; the comparison is inclusive, and a null theoretical distribution
 * always fails.
 */
namespace Pritelio.Metabolomics.Search
{
    public class IsotopeSimilarityFilter
    {
        private readonly double minimumSimilarityScore;
        public IsotopeSimilarityFilter(double minimumSimilarityScore)
        {
            this.minimumSimilarityScore = minimumSimilarityScore;
        }

        public bool Matches(IIsotopeDistribution theoreticalDistribution, IIsotopeDistribution experimentalDistribution)
        {
            return (theoreticalDistribution != null
                    && theoreticalDistribution.SimilarityScore(experimentalDistribution) >= this.minimumSimilarityScore);
        }
    }
}
