/*
 * Scores one candidate: an isotope fit score, plus an overall score built from a supplied
 * fragmentation score.
 */
namespace Pritelio.Metabolomics.Search
{
    public interface IAdductedCompoundScoresCalculator
    {
        double? TheoreticalCcsUsedForScore { get; }

        double? ActualCcsUsedForScore { get; }

        double? IsotopeFitScore();

        double? OverallScore(double fragmentationScore);
    }
}
