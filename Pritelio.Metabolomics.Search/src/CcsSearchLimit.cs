/*
 * Filters adducted compound search results by comparing measured and theoretical Ccs values
 * against a tolerance range. When Ccs use is not allowed or the tolerance is disabled, every
 * result passes.
 */
using System;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
    public class CcsSearchLimit
    {
        private readonly Tolerance tolerance;
        private readonly bool ccsAllowed;

        public CcsSearchLimit(Tolerance tolerance, bool ccsAllowed)
        {
            this.tolerance = tolerance;
            this.ccsAllowed = ccsAllowed;
        }

        public bool Enabled
        {
            get { return this.ccsAllowed && this.tolerance.Enabled; }
        }

        public bool IsInWindow(IAdductedCompoundSearchResult adductedCompoundSearchResult)
        {
            if (!this.Enabled)
                return true;

            // For each adducted feature, finds the adduct result whose feature shares its peak
            // (none found gives a null argument to TheoreticalCcs), pairs the theoretical value
            // with the measured one, and drops pairs missing either value.
            var measurementPairs =
                adductedCompoundSearchResult.SearchableCompound.AdductedFeatures
                                            .Select(x =>
                                                new
                                                {
                                                    TheoreticalCcs =
                                                        adductedCompoundSearchResult.TheoreticalCcs(
                                                            adductedCompoundSearchResult.AdductSearchResults
                                                                                        .FirstOrDefault(
                                                                                            y =>
                                                                                            y.Feature.Peak == x.Peak)),
                                                    ActualCcs = adductedCompoundSearchResult.SearchableCompound.Ccs(x)
                                                })
                                            .Where(x => x.TheoreticalCcs != null && x.ActualCcs != null)
                                            .ToList();
            // Passes when nothing can be compared or when at least one pair is in range; e.g. one
            // pair outside and one inside gives true.
            return !measurementPairs.Any() || measurementPairs.Any(x => this.tolerance.Range.WithinRange(x.ActualCcs.Value, x.TheoreticalCcs.Value));
        }
    }
}
