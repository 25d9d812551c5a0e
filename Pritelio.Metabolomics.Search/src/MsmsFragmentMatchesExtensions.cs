/*
 * Scoring and filtering helpers over fragment match lists from MsmsFragmentMatcher; placeholders
 * are detected by comparison with its sentinel fragments.
 */
using System.Collections.Generic;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
	public static class MsmsFragmentMatchesExtensions
	{
		public static double Score(this IEnumerable<MsmsFragmentMatch> msmsFragmentMatches)
		{
			// An empty list scores 0; otherwise the CosineScoring result is multiplied by 100.
			if (!msmsFragmentMatches.Any())
				return 0;

			var scoring = new CosineScoring();
			return scoring.Score(msmsFragmentMatches) * 100;
		}

		public static IEnumerable<MsmsFragmentMatch> WhichHaveADatabaseFragment(this IEnumerable<MsmsFragmentMatch> msmsFragmentMatches)
		{
			return msmsFragmentMatches.Where(x => x.DatabaseMsmsFragment != MsmsFragmentMatcher.NoDatabaseMatch);
		}

		public static IEnumerable<MsmsFragmentMatch> WhichHaveAnExperimentFragment(this IEnumerable<MsmsFragmentMatch> msmsFragmentMatches)
		{
			return msmsFragmentMatches.Where(x => x.ExperimentMsmsFragment != MsmsFragmentMatcher.NoExperimentMatch);
		}
	}
}
