/*
 * Finds candidate compounds for a measured feature, then scores them against stored MS/MS spectra.
 * A feature with a known neutral mass is looked up directly through NeutralMassFinder; otherwise
 * AdductedFeatureFinder, which shares that finder, works from the feature's adducts.
 * PerformMsmsDatabaseSearch then pairs each candidate's adducts with the compound supplements that
 * carry its id. It keeps the best-scoring spectrum per adduct and writes a fragmentation score and
 * status flags back onto the candidate.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Pritelio.Darlington.Interfaces;
using Pritelio.Metabolomics.Data;

namespace Pritelio.Metabolomics.Search
{
	public class MetabolomicsSearchEngine
	{
		private readonly Lazy<List<ICompoundSupplement>> compoundSupplements;
		private readonly RetentionTimeSearchLimit timeRange;
		private readonly CcsSearchLimit ccsRange;
		private readonly NeutralMassFinder neutralMassFinder;
		private readonly AdductedFeatureFinder adductFinder;

		public MetabolomicsSearchEngine(IEnumerable<IPossibleCompoundIdentification> possibleCompounds,
			Lazy<List<ICompoundSupplement>> compoundSupplements, IEnumerable<ISearchAdduct> possibleAdducts,
			IRange neutralMassWindow, RetentionTimeSearchLimit timeRange, CcsSearchLimit ccsRange)
		{
			this.compoundSupplements = compoundSupplements;
			this.timeRange = timeRange;
			this.ccsRange = ccsRange;
			neutralMassFinder = new NeutralMassFinder(possibleCompounds, neutralMassWindow);
			// The adduct finder reuses the same neutral mass finder, so both search paths draw on
			// one compound set and one mass window.
			adductFinder = new AdductedFeatureFinder(possibleAdducts, neutralMassFinder, timeRange.Enabled, ccsRange.Enabled);
		}

		public IEnumerable<AdductedCompoundSearchResult> PerformMassBasedSearch(ISearchableAdductedCompound searchableCompound,
			SearchProgressTracker searchProgressTracker)
		{
			return !searchableCompound.NeutralMass.HasValue
				? adductFinder.FindMatches(searchableCompound, searchProgressTracker)
				: PerformNeutralMassBasedSearch(searchableCompound, searchProgressTracker);
		}

		/// <summary>
		/// An iterator: nothing runs until the caller enumerates it, and MassSearched is reported
		/// only after enumeration finishes.
		/// </summary>
		private IEnumerable<AdductedCompoundSearchResult> PerformNeutralMassBasedSearch(ISearchableAdductedCompound searchableCompound,
			SearchProgressTracker searchProgressTracker)
		{
			var mass = searchableCompound.NeutralMass.Value;
			// A deferred query: each ToList below builds new AdductSearchResult objects, so every
			// compound gets its own list.
			var adductSearchResults = searchableCompound.AdductedFeatures.Select(f => new AdductSearchResult(f, f.AdductName, mass));
			foreach (var compound in neutralMassFinder.Find(mass))
			{
				yield return new AdductedCompoundSearchResult(searchableCompound, compound, adductSearchResults.ToList(),
					new SearchScoreCalculator(searchableCompound, compound, timeRange.Enabled, ccsRange.Enabled, mass, adductSearchResults));
			}
			searchProgressTracker.MassSearched();
		}

		public void PerformMsmsDatabaseSearch(IEnumerable<AdductedCompoundSearchResult> adductedCompoundSearchResults,
			FragmentationSearchParameters fragmentationSearchParameters, CancellationToken cancellationToken,
			Func<IEnumerable<IAdductMatchDetails>, IAggregatedMatches> adductAggregator)
		{
			foreach (var candidate in adductedCompoundSearchResults)
			{
				// The returned dictionary is keyed by the candidate's adduct search results, and
				// adducts with no entry are skipped below.
				var adductMsmsMatchResults = FindDatabaseMsmsMatches(candidate, cancellationToken, fragmentationSearchParameters);

				if (!adductMsmsMatchResults.Any())
					candidate.FragmentationScore = 0;
				else
				{
					var adductMatchDetails = new List<IAdductMatchDetails>();
					foreach (var adductSearchResult in candidate.AdductSearchResults)
					{
						List<DatabaseMsmsMatchResult> result;
						if (!adductMsmsMatchResults.TryGetValue(adductSearchResult, out result)) continue;
						// Several supplements may land on one adduct; the highest score wins, and
						// on a tie the earlier result is kept.
						var msMsMatchResult = result.Aggregate((a, b) => a.Score > b.Score ? a : b);

						adductSearchResult.MatchedMsms = msMsMatchResult.DatabaseFragments;
						var experimentPeaks = msMsMatchResult.ExperimentFragmentsForScoring
							.Select(x => x.ExperimentMsmsFragment)
							.Select(x => Tuple.Create(x.MassOverCharge, x.Intensity));
						var databasePeaks = msMsMatchResult.DatabaseFragmentsForScoring;
						adductMatchDetails.Add(new AdductMatchDetails(experimentPeaks, databasePeaks));
					}

					var aggregatedMatches = adductAggregator(adductMatchDetails);
					// The aggregator decides how the per-adduct peak sets merge into one pair of
					// lists before the final score.
					candidate.FragmentationScore = DatabaseFragmentationScore(aggregatedMatches.ExperimentPeaks, aggregatedMatches.DatabasePeaks, fragmentationSearchParameters.SupplementDatabaseMassRange);
				}
			}
		}

		private double DatabaseFragmentationScore(IEnumerable<IExperimentPeak> spectrumPeaks, IEnumerable<IMsmsFragmentMatch> matchedFragments, IRange massRange)
		{
			// Passing matched pairs of fragments
			var dbFragments = new List<DatabaseMsmsFragment>();
			var containsMatches = false;
			foreach (var fragment in matchedFragments)
			{
				dbFragments.Add(new DatabaseMsmsFragment(fragment.DatabaseMz, fragment.DatabaseIntensity));
				containsMatches = containsMatches || fragment.IsMatched;
			}

			// Returns 0 when no pair has both an experiment and a database fragment, without
			// building a match result.
			if (!containsMatches)
				return 0;
			var matchResult = new DatabaseMsmsMatchResult(dbFragments,
				spectrumPeaks.Select(x => new ExperimentMsmsFragment(x.MZ, x.Intensity)), massRange, f => true);
			return matchResult.Score;
		}

		private Dictionary<IAdductSearchResult, List<DatabaseMsmsMatchResult>> FindDatabaseMsmsMatches(AdductedCompoundSearchResult candidate,
			CancellationToken cancellationToken,  FragmentationSearchParameters fragmentationSearchParameters)
		{
			var results = new Dictionary<IAdductSearchResult, List<DatabaseMsmsMatchResult>>();
			var adductPrecursorMzs = candidate.AdductSearchResults.Select(x => x.Feature.AdductedMz).ToArray();
			// Only supplements listing the candidate's id under the candidate's id field take
			// part. Cancellation is checked once per supplement; when it throws, scores already
			// set on earlier candidates remain.
			foreach (var compoundSupplement in compoundSupplements.Value
				.Where(x => x.CompoundIds(candidate.IdFieldName).Any(y => y == candidate.CompoundId)))
			{
				cancellationToken.ThrowIfCancellationRequested();
				var compoundSupplementAdductName = compoundSupplement.Adduct;
				// An empty supplement adduct matches every adduct; otherwise the names must be
				// equal. Adducts without a fragment spectrum are never scored.
				var resultsContainingMsms = candidate.AdductSearchResults
					.Where(x => x.Feature.FragmentSpectrum != null && (compoundSupplementAdductName == string.Empty ||
						(x.AdductName == compoundSupplementAdductName)));

				var experimentalMatches = resultsContainingMsms.Select(
					x => new
					{
						AdductSearchResult = x,
						DatabaseMatchResult = new DatabaseMsmsMatchResult(
							compoundSupplement.Peaks.HighMassFilter(fragmentationSearchParameters.SupplementDatabaseMassRange.Maximum((x.Feature.Charge * x.Feature.AdductedMz))),
							x.Feature.FragmentSpectrum.Fragments.Select(y => new ExperimentMsmsFragment(y.Item1, y.Item2)),
							fragmentationSearchParameters.SupplementDatabaseMassRange,
							f => !MatchesAnyPrecursor(f, adductPrecursorMzs, fragmentationSearchParameters.SupplementDatabaseMassRange))
					})
					.ToList();

				if (!experimentalMatches.Any())
				{
					// The supplement has spectra, but none fit an adduct seen in the experiment.
					// Flags are OR-ed, so both statuses can end up set on one candidate.
					candidate.DatabaseSearchStatus |= MsmsDatabaseSearchStatuses.SpectraFoundForNonExperimentalAdducts;
					continue;
				}

				var result = experimentalMatches.Aggregate((a, b) => a.DatabaseMatchResult.Score > b.DatabaseMatchResult.Score ? a : b);

				List<DatabaseMsmsMatchResult> databaseMsmsMatchResult;
				// Only the best-scoring adduct for this supplement receives its result, so one
				// adduct may collect results from several supplements.
				if (results.TryGetValue(result.AdductSearchResult, out databaseMsmsMatchResult))
					databaseMsmsMatchResult.Add(result.DatabaseMatchResult);
				else
					results[result.AdductSearchResult] = new List<DatabaseMsmsMatchResult> {result.DatabaseMatchResult};

				candidate.DatabaseSearchStatus |= MsmsDatabaseSearchStatuses.SpectraFoundForExperimentalAdducts;
			}

			return results;
		}

		private static bool MatchesAnyPrecursor(IMsmsFragmentMatch fragmentMatch, IEnumerable<double> precursorMzs, IRange range)
		{
			// A match counts as a precursor if either its experiment m/z or its database m/z lies
			// within range of any adduct precursor m/z of the candidate.
			return precursorMzs.Any(precursorMz =>
					range.WithinRange(fragmentMatch.ExperimentMz, precursorMz) ||
					range.WithinRange(fragmentMatch.DatabaseMz, precursorMz));
		}
	}
}
