/*
 * Pairs experiment fragments with database fragments greedily and records every pairing, including
 * fragments left unpaired on either side. Unpaired sides are filled with the shared
 * NoExperimentMatch and NoDatabaseMatch placeholders, which IsMatched and the filters in
 * MsmsFragmentMatchesExtensions compare against.
 */
using System.Collections.Generic;
using System.Linq;
using Pritelio.Darlington.Interfaces;

namespace Pritelio.Metabolomics.Search
{
	public class MsmsFragmentMatch : IMsmsFragmentMatch
	{
		private readonly ExperimentMsmsFragment experimentMsmsFragment;
		private readonly DatabaseMsmsFragment databaseMsmsFragment;

		public MsmsFragmentMatch(ExperimentMsmsFragment experimentMsmsFragment, DatabaseMsmsFragment databaseMsmsFragment)
		{
			this.experimentMsmsFragment = experimentMsmsFragment;
			this.databaseMsmsFragment = databaseMsmsFragment;
		}

		public ExperimentMsmsFragment ExperimentMsmsFragment { get { return experimentMsmsFragment; } }
		public DatabaseMsmsFragment DatabaseMsmsFragment { get { return databaseMsmsFragment; } }

		public double DatabaseMz { get { return DatabaseMsmsFragment.MassOverCharge; } }

		public double DatabaseIntensity { get { return DatabaseMsmsFragment.Intensity; } }

		public double ExperimentMz { get { return ExperimentMsmsFragment.MassOverCharge; } }

		public double ExperimentIntensity { get { return ExperimentMsmsFragment.Intensity; } }

		public bool IsMatched
		{
			// True only when neither side is a placeholder.
			get { return ExperimentMsmsFragment != MsmsFragmentMatcher.NoExperimentMatch && DatabaseMsmsFragment != MsmsFragmentMatcher.NoDatabaseMatch; }
		}
	}
	public class MsmsFragmentMatcher
	{
		/// <summary>
		/// Placeholders with m/z and intensity 0, shared so that matches can be recognised as
		/// unpaired by comparing against them.
		/// </summary>
		public static readonly ExperimentMsmsFragment NoExperimentMatch = new ExperimentMsmsFragment(0, 0);
		public static readonly DatabaseMsmsFragment NoDatabaseMatch = new DatabaseMsmsFragment(0, 0);

		public IEnumerable<MsmsFragmentMatch> MatchFragments(IEnumerable<ExperimentMsmsFragment> experimentFragments,
			IEnumerable<DatabaseMsmsFragment> databaseFragments, IRange massRange)
		{
			var databaseFragmentsList = databaseFragments.ToList();
			// The most intense experiment fragments choose first. Each takes the most intense
			// database fragment that is still unclaimed and lies within the mass range.
			var matchedFragments = experimentFragments
				.OrderByDescending(f => f.Intensity)
				.Select(experimentFragment =>
				{
					var dbFragment = databaseFragmentsList
						.Where(x => massRange.WithinRange(x.MassOverCharge, experimentFragment.MassOverCharge))
						.OrderByDescending(x => x.Intensity).FirstOrDefault();
					// Removing the claimed fragment stops it from pairing twice; when nothing was
					// found, Remove with null does nothing.
					databaseFragmentsList.Remove(dbFragment);
					return dbFragment == null
						? new MsmsFragmentMatch(experimentFragment, NoDatabaseMatch)
						: new MsmsFragmentMatch(experimentFragment, dbFragment);
				}).ToList();

			var matchedDatabaseFragments = matchedFragments.Select(x => x.DatabaseMsmsFragment);
			var unmatchedDatabaseFragments = databaseFragmentsList.Where(databaseFragment => !matchedDatabaseFragments.Contains(databaseFragment));
			// Database fragments never claimed are appended after the experiment-led pairs, each
			// paired with NoExperimentMatch. Example: experiment 100 and 50 (intensities 9 and 5)
			// against database 100.01 and 200, with 100.01 in range of 100, gives (100, 100.01),
			// (50, none) and (none, 200).
			matchedFragments.AddRange(unmatchedDatabaseFragments
				.Select(databaseFragment => new MsmsFragmentMatch(NoExperimentMatch, databaseFragment)));
			
			return matchedFragments;
		}
	}
}
