/*
 * Holds one candidate identification of a measured adducted compound: the candidate's fields are
 * copied once at construction and the scores come from a supplied calculator. Score is computed at
 * construction and recomputed whenever FragmentationScore is set, so it always reflects the latest
 * fragmentation score. An extension method decides from the fragmentation score, the database
 * search status and the features' fragment spectra whether an MS/MS database search result counts
 * as invalid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Darlington.Interfaces;


namespace Pritelio.Metabolomics.Search
{
    public class AdductedCompoundSearchResult : IAdductedCompoundSearchResult
    {
        /// <summary>
        /// Kept so that setting FragmentationScore can recompute Score.
        /// </summary>
        private readonly IAdductedCompoundScoresCalculator scoresCalculator;
        private double fragmentationScore;
        private readonly IPossibleCompoundIdentification compound;

        public AdductedCompoundSearchResult(ISearchableAdductedCompound searchableCompound, IPossibleCompoundIdentification compound, IEnumerable<IAdductSearchResult> adductSearchResults, IAdductedCompoundScoresCalculator scoresCalculator)
        {
            this.scoresCalculator = scoresCalculator;
            SearchableCompound = searchableCompound;
            CompoundId = compound.CompoundId;
            IdFieldName = compound.IdFieldName;
            TheoreticalMass = compound.NeutralMass;
            Description = compound.Description;
            Formula = compound.Formula;
            Url = compound.URL;
            TheoreticalRetentionTime = compound.TheoreticalRetentionTime;
            this.compound = compound;
            AdductSearchResults = adductSearchResults;
            TheoreticalIsotopeDistribution = compound.TheoreticalIsotopeDistribution;
            // Worked out once; setting FragmentationScore does not refresh it.
            IsotopeFitScore = scoresCalculator.IsotopeFitScore();
            // fragmentationScore is still its default 0 here, so the first Score treats
            // fragmentation as 0.
            Score = scoresCalculator.OverallScore(fragmentationScore);
            // Read after OverallScore because, with AdductedCompoundScoresCalculator, that call
            // runs CcsScore, which sets these values.
            BestTheoreticalCcs = scoresCalculator.TheoreticalCcsUsedForScore;
            BestActualCcs = scoresCalculator.ActualCcsUsedForScore;
            Atoms = compound.Atoms;
            Bonds = compound.Bonds;
            Groups = compound.Groups;
        }

        public ISearchableAdductedCompound SearchableCompound { get; private set; }
        public string CompoundId { get; private set; }
        public string IdFieldName { get; private set; }
        public double? TheoreticalMass { get; private set; }
        public string Description { get; private set; }
        public string Formula { get; private set; }
        public string Url { get; private set; }
        public TimeSpan? TheoreticalRetentionTime { get; private set; }

        /// <summary>
        /// Delegates to the stored compound for the CCS of one particular adduct, unlike
        /// BestTheoreticalCcs, which holds the one used for the score.
        /// </summary>
        public double? TheoreticalCcs(IAdductSearchResult adduct)
        {
            return compound.TheoreticalCcs(adduct);
        }

        public double? BestTheoreticalCcs { get; private set; }
        public double? BestActualCcs { get; private set; }

        public double? Score { get; private set; }
        public IEnumerable<IAdductSearchResult> AdductSearchResults { get; private set; }

        public IIsotopeDistribution TheoreticalIsotopeDistribution { get; private set; }
        public double? IsotopeFitScore { get; private set; }
        public IList<IStructuredAtomModel> Atoms { get; private set; }
        public IList<IStructuredBondModel> Bonds { get; private set; }
        public IList<IStructuredGroupModel> Groups { get; private set; }

        public double FragmentationScore
        {
            get { return fragmentationScore; }
            // E.g. with mass 100, other parts 0 and fragmentation set to 50, Score becomes
            // (100+50)/5 = 30.
            set
            {
                fragmentationScore = value;
                Score = scoresCalculator.OverallScore(fragmentationScore);
            }
        }

        public MsmsDatabaseSearchStatuses DatabaseSearchStatus { get; set; }
    }

    public static class AdductedCompoundSearchResultExtensions
    {
        /// <summary>
        /// Returns true only when the fragmentation score is not positive, the status is neither
        /// NotAttempted nor SpectraFoundForNonExperimentalAdducts, and at least one feature has
        /// fragments.
        /// </summary>
        public static bool IsInvalidMsMsDatabaseSearchResult(this AdductedCompoundSearchResult result)
        {
            if (result.FragmentationScore > 0)
            {
                return false;
            }
            if (result.DatabaseSearchStatus == MsmsDatabaseSearchStatuses.NotAttempted ||
                result.DatabaseSearchStatus == MsmsDatabaseSearchStatuses.SpectraFoundForNonExperimentalAdducts)
            {
                return false;
            }
            // Negating "all features lack fragments" means some feature has at least one fragment;
            // a compound with no features yields false.
            var notAllCompoundSpectraAreInvalid = !result.SearchableCompound.AdductedFeatures.All(f => f.FragmentSpectrum.Fragments == null || !f.FragmentSpectrum.Fragments.Any());
            return notAllCompoundSpectraAreInvalid;
        }
    }
}
