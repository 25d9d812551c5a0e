/*
 * Scores how well a candidate identification fits a measured adducted compound on mass, isotope
 * pattern, retention time and CCS, and averages these with a supplied fragmentation score.
 * Subclasses supply the mass difference. CcsScore, which OverallScore calls, also records the CCS
 * pair that gave the best score, so the two CCS properties are meaningful only after one of those
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Pritelio.Metabolomics.Search
{
    public abstract class AdductedCompoundScoresCalculator : IAdductedCompoundScoresCalculator
    {
        private readonly bool calculateRetentionTimeScore;
        private readonly bool calculateCcsScore;

        /// <summary>
        /// Null until CcsScore runs, and null again after a run that found no pair with both
        /// values.
        /// </summary>
        private double? theoreticalCcsUsedForScore;
        private double? actualCcsUsedForScore;

        protected AdductedCompoundScoresCalculator(ISearchableAdductedCompound searchableCompound, IPossibleCompoundIdentification identifiedCompound, bool calculateRetentionTimeScore, bool calculateCcsScore, IEnumerable<IAdductSearchResult> adductSearchResults)
        {
            SearchableCompound = searchableCompound;
            IdentifiedCompound = identifiedCompound;
            this.calculateRetentionTimeScore = calculateRetentionTimeScore;
            this.calculateCcsScore = calculateCcsScore;
            AdductSearchResults = adductSearchResults;
        }

        public ISearchableAdductedCompound SearchableCompound { get; private set; }
        public IPossibleCompoundIdentification IdentifiedCompound { get; private set; }
        public IEnumerable<IAdductSearchResult> AdductSearchResults { get; private set; }

        public double? TheoreticalCcsUsedForScore
        {
            get { return theoreticalCcsUsedForScore; }
        }
        public double? ActualCcsUsedForScore
        {
            get { return actualCcsUsedForScore; }
        }

        protected abstract double? DeltaMass();

        public double? IsotopeFitScore()
        {
            double? score = null;
            if (IdentifiedCompound.TheoreticalIsotopeDistribution != null && SearchableCompound.IsotopeDistribution != null)
            {
                score = IdentifiedCompound.TheoreticalIsotopeDistribution.SimilarityScore(SearchableCompound.IsotopeDistribution);
            }
            return score;
        }

        /// <summary>
        /// The five parts are averaged with equal weight; a missing isotope fit, retention time or
        /// CCS counts as 0 and lowers the mean rather than being left out. E.g. mass 100, the rest
        /// 0 and fragmentation 0 gives 20.
        /// </summary>
        public double? OverallScore(double fragmentationScore)
        {
            var mass = MassScore();
            if (!mass.HasValue) return null;

            return new[] { mass.Value, IsotopeFitScoreOrZero(), RetentionTimeScore(), CcsScore(), fragmentationScore }.Average();
        }

        public double? MassScore()
        {
            double? deltaMass = DeltaMass();
            if (!IdentifiedCompound.NeutralMass.HasValue || !deltaMass.HasValue)
            {
                return null;
            }

            // The mass difference is turned into parts per million, e.g. 0.004 over a neutral mass
            // of 400 is 10 ppm, scoring 100/(1+49*10/4000) ≈ 89.1.
            double delta = Math.Abs(deltaMass.Value)/IdentifiedCompound.NeutralMass.Value*1e6;
            return SharpDropOffScoreWhichIs2ForAReferenceValue(delta, 4000);
        }

        public double IsotopeFitScoreOrZero()
        {
            double? isotopeFitScore = IsotopeFitScore();
            if (!isotopeFitScore.HasValue) return 0;
            return isotopeFitScore.Value;
        }

        public double RetentionTimeScore()
        {
            // A disabled or unknown retention time contributes 0 to the average, not null.
            if (!calculateRetentionTimeScore || !IdentifiedCompound.TheoreticalRetentionTime.HasValue) return 0;

            return SharpDropOffScoreAsPercentage(SearchableCompound.RetentionTime.TotalMinutes, IdentifiedCompound.TheoreticalRetentionTime.Value.TotalMinutes);
        }

        public double CcsScore()
        {
            if (!calculateCcsScore) return 0;

            double compoundScore = 0;
            // Cleared first so values from an earlier call do not survive a run that finds no
            // pair.
            theoreticalCcsUsedForScore = null;
            actualCcsUsedForScore = null;

            // Each feature is paired with the first adduct search result on the same peak; with
            // none, TheoreticalCcs receives null. Pairs lacking either value are skipped.
            foreach (var p in SearchableCompound.AdductedFeatures
                .Select(
                    ce =>
                    new
                    {
                        Theoretical = IdentifiedCompound.TheoreticalCcs(AdductSearchResults.FirstOrDefault(y => y.Feature.Peak == ce.Peak)),
                        Measured = SearchableCompound.Ccs(ce)
                    })
                    .Where(p => p.Measured.HasValue && p.Theoretical.HasValue))
            {
                double score = SharpDropOffScoreAsPercentage(p.Measured.Value, p.Theoretical.Value);
                // Strictly greater, so on a tie the earlier feature's CCS pair is kept.
                if (score > compoundScore)
                {
                    compoundScore = score;
                    theoreticalCcsUsedForScore = p.Theoretical;
                    actualCcsUsedForScore = p.Measured;
                }
            }


            return compoundScore;
        }

        private static double SharpDropOffScoreAsPercentage(double measured, double theoretical)
        {
            // Relative difference in percent, e.g. 210 against 200 is 5%, giving 100/(1+49*5/20) ≈
            // 7.5.
            double delta = (Math.Abs(measured - theoretical) / theoretical) * 100;
            return SharpDropOffScoreWhichIs2ForAReferenceValue(delta, 20);
        }

        private static double SharpDropOffScoreWhichIs2ForAReferenceValue(double delta, double referenceValueWhichTheScoreWillBe2At)
        {
            // Gives 100 at zero delta and 100/(1+49) = 2 when delta equals the reference, falling
            // off hyperbolically after that.
            return 100 / (1 + 49 * delta / referenceValueWhichTheScoreWillBe2At);
        }


    }
}
