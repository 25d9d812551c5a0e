/*
 * Matches a measured compound made of several adducted features against a neutral-mass database.
 * Candidates come from the first feature alone, searched against the full finder over every adduct
 * of matching charge. Each candidate then gets its own one-compound finder with the same range,
 * and every feature must match it through some adduct for the candidate to survive. Results are
 * produced lazily, scored from the mean measured neutral mass of the matched adducts.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace Pritelio.Metabolomics.Search
{
    public class AdductedFeatureFinder
    {
        private readonly NeutralMassFinder neutralMassFinder;
        private readonly IEnumerable<ISearchAdduct> possibleAdducts;
        private readonly bool calculateRetentionTimeScore;
        private readonly bool calculateCcsScore;

        public AdductedFeatureFinder(IEnumerable<ISearchAdduct> possibleAdducts, NeutralMassFinder neutralMassFinder, bool calculateRetentionTimeScore, bool calculateCcsScore)
        {
            this.neutralMassFinder = neutralMassFinder;
            // Copied into a list so the adduct set is fixed and can be enumerated again for every
            // feature and candidate.
            this.possibleAdducts = possibleAdducts.ToList();
            this.calculateRetentionTimeScore = calculateRetentionTimeScore;
            this.calculateCcsScore = calculateCcsScore;
        }

        public IEnumerable<AdductedCompoundSearchResult> FindMatches(ISearchableAdductedCompound searchCompound, SearchProgressTracker searchProgressTracker)
        {
            // First throws when the compound has no features.
            var feature = searchCompound.AdductedFeatures.First();
            foreach (var adductedCompound in FindPossibles(feature, neutralMassFinder, searchProgressTracker))
            {
                var identifiedCompound = adductedCompound.Item1;
                // Limits the per-feature adduct lookups to this one candidate, using the same mass
                // range.
                var singleCompoundDatabase = new NeutralMassFinder(new[] { identifiedCompound }, neutralMassFinder.Range);
                var adductSearchResults = searchCompound.AdductedFeatures.Select(f => AdductFor(f, singleCompoundDatabase)).ToList();

                // A candidate is dropped when any feature has no adduct that maps it onto this
                // compound.
                if (!adductSearchResults.All(r => r != null)) continue;

                // Mean of the per-feature neutral masses, e.g. 180.06 and 180.08 give 180.07.
                double adductedNeutralMass = adductSearchResults.Sum(r => r.MeasuredNeutralMass.Value) / adductSearchResults.Count();

                yield return
                    new AdductedCompoundSearchResult(
                        searchCompound,
                        identifiedCompound,
                        adductSearchResults,
                        new SearchScoreCalculator(searchCompound, identifiedCompound, calculateRetentionTimeScore, calculateCcsScore, adductedNeutralMass, adductSearchResults));
            }
        }

        private IAdductSearchResult AdductFor(ISearchableFeature feature, NeutralMassFinder singleCompoundDataBase)
        {
            IAdductSearchResult adductSearchResult = null;

            // The first adduct in list order that hits the compound is taken; the tracker is null
            // so these lookups are not counted as progress.
            var adductedCompound = FindPossibles(feature, singleCompoundDataBase, null).FirstOrDefault();
            if (adductedCompound != null)
            {
                adductSearchResult = new AdductSearchResult(feature, adductedCompound.Item2);
            }
            return adductSearchResult;
        }

        private IEnumerable<Tuple<IPossibleCompoundIdentification, ISearchAdduct>> FindPossibles(ISearchableFeature feature, NeutralMassFinder finder, SearchProgressTracker searchProgressTracker)
        {
            // Adduct charge is compared by absolute value, so an adduct of charge -1 is tried for
            // a feature of charge 1.
            var adducts = possibleAdducts.Where(a => Math.Abs(a.Charge) == feature.Charge);
            foreach (var adduct in adducts)
            {
                var mass = adduct.NeutralMass(feature.AdductedMz);
                foreach (var searchResult in finder.Find(mass))
                {
                    yield return new Tuple<IPossibleCompoundIdentification, ISearchAdduct>(searchResult, adduct);
                }
                // Because results are yielded lazily, progress for an adduct is reported only once
                // the caller has consumed all of that adduct's results.
                if (searchProgressTracker != null)
                {
                    searchProgressTracker.MassSearched();
                }
            }
        }
    }
}
