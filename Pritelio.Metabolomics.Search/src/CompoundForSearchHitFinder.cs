/*
 * Matches a detected feature to a compound from a fixed candidate list. The first FindBest keeps
 * candidates whose first adducted feature has the same charge, whose retention time is within one
 * second and whose m/z matches. The second FindBest filters on retention time alone. Both pass the
 * candidates to BestHit, which returns null when nothing matched. Otherwise it returns the
 * candidate closest to the given mass, or the first candidate in list order when no mass is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Metabolomics.Search;

namespace Pritelio.Metabolomics.Search
{
	public class CompoundForSearchHitFinder
	{
		private readonly IEnumerable<ISearchableAdductedCompound> searchCompounds;

		public CompoundForSearchHitFinder(IEnumerable<ISearchableAdductedCompound> searchCompounds)
		{
			// The input is copied into a list once, so later changes to the caller's sequence do
			// not affect searches.
			this.searchCompounds = searchCompounds.ToList();
		}

		IEnumerable<ISearchableAdductedCompound> FindPossibleHits(TimeSpan featureRt)
		{
			return searchCompounds.Where(compound => TimeMatches(compound, featureRt));
		}

		public ISearchableAdductedCompound FindBest(double featureMz, int charge, TimeSpan featureRetentionTime,
			double? theoreticalMass)
		{
			var possibleHits = FindPossibleHits(featureMz, charge, featureRetentionTime).ToList();
			return BestHit(possibleHits, theoreticalMass);
		}

		public ISearchableAdductedCompound FindBest(TimeSpan featureRetentionTime, double? neutralMass)
		{
			var possibleHits = FindPossibleHits(featureRetentionTime).ToList();
			return BestHit(possibleHits, neutralMass);
		}

		/// <summary>
		/// Sorts the list in place by distance to the mass. List.Sort is not stable, so the winner
		/// among equal distances is not fixed.
		/// </summary>
		static ISearchableAdductedCompound BestHit(List<ISearchableAdductedCompound> possibleHits, double? theoreticalMass)
		{
			if (possibleHits.Count == 0)
			{
				return null;
			}
			if (theoreticalMass != null)
			{
				possibleHits.Sort((p1, p2) => DeltaMass(p1, theoreticalMass.Value).CompareTo(DeltaMass(p2, theoreticalMass.Value)));
			}
			return possibleHits.First();
		}

		IEnumerable<ISearchableAdductedCompound> FindPossibleHits(double featureMz, int charge, TimeSpan featureRetentionTime)
		{
			return searchCompounds.Where(
				compound => compound.AdductedFeatures.First().Charge == charge
							&& TimeMatches(compound, featureRetentionTime)
							&& MassChargeMatches(compound, featureMz));
		}


		static bool TimeMatches(ISearchableAdductedCompound compound, TimeSpan? featureRetentionTime)
		{
			// The check is inclusive: a compound at 60.5 s and a feature at 61.4 s differ by 0.9 s
			// and match.
			return featureRetentionTime == null
				|| Math.Abs((compound.RetentionTime - featureRetentionTime.Value).TotalSeconds) <= 1;
		}

		static bool MassChargeMatches(ISearchableAdductedCompound compound, double featureMz)
		{
			var feature = compound.AdductedFeatures.First();
			// The absolute tolerance is 0.00001 in m/z units, so any small difference in stored
			// precision can stop a match.
			return Math.Abs(feature.AdductedMz - featureMz) < 0.00001;
		}

		static double DeltaMass(ISearchableAdductedCompound compound, double hitMass)
		{
			// Without a neutral mass, the mass is estimated as m/z times charge. For example,
			// 200.05 × 2 = 400.1, which is 0.1 away from a hit mass of 400.0.
			return compound.NeutralMass == null
				? Math.Abs(compound.AdductedFeatures.First().AdductedMz * compound.AdductedFeatures.First().Charge - hitMass)
				: Math.Abs(compound.NeutralMass.Value - hitMass);
		}
	}

}
