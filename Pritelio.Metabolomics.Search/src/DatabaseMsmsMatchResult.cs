/*
 * Holds the result of comparing one database spectrum with an experiment spectrum. The constructor
 * matches the fragments and keeps the filtered subset used for scoring. It computes the score once
 * from that subset. The properties then expose either all matches or only the scoring matches,
 * narrowed to those with a database or an experiment fragment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Metabolomics.Search;

namespace Pritelio.Metabolomics.Search
{
	class DatabaseMsmsMatchResult
	{
		readonly double score;
		readonly IEnumerable<MsmsFragmentMatch> matchedFragments;
		readonly IEnumerable<MsmsFragmentMatch> matchedFragmentsForScoring;

		public DatabaseMsmsMatchResult(IEnumerable<DatabaseMsmsFragment> databaseMsmsPeaks,
			IEnumerable<ExperimentMsmsFragment> experimentMsmsPeaks, IRange massRange,
			Func<MsmsFragmentMatch, bool> scoreFilter)
		{
			// With no experiment peaks, the matcher is skipped and every collection is empty, so
			// the score is 0.
			if (!experimentMsmsPeaks.Any())
			{
				score = 0;
				matchedFragmentsForScoring = matchedFragments = Enumerable.Empty<MsmsFragmentMatch>();
				return;
			}

			matchedFragments = new MsmsFragmentMatcher().MatchFragments(experimentMsmsPeaks, databaseMsmsPeaks, massRange);
			// Where is lazy, so scoreFilter runs again each time the scoring collections are
			// enumerated, not only for the score.
			matchedFragmentsForScoring = matchedFragments.Where(scoreFilter);
			score = matchedFragmentsForScoring.Score();
		}

		public double Score { get { return score; } }

		/// <summary>
		/// This property draws on every match, not just those that passed scoreFilter.
		/// </summary>
		public IEnumerable<IMsmsFragmentMatch> DatabaseFragments
		{
			get { return matchedFragments.WhichHaveADatabaseFragment(); }
		}

		public IEnumerable<MsmsFragmentMatch> DatabaseFragmentsForScoring
		{
			get { return matchedFragmentsForScoring.WhichHaveADatabaseFragment(); }
		}

		public IEnumerable<MsmsFragmentMatch> ExperimentFragmentsForScoring
		{
			get
			{
				return matchedFragmentsForScoring.WhichHaveAnExperimentFragment();
			}
		}
	}
}
