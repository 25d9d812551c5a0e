/*
 * A candidate's identity, mass, retention time, isotope pattern and structure, used for display
 * and scoring.
 */
using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A database compound that can identify a searched compound.
    /// </summary>
    public interface IPossibleCompoundIdentification
    {
        string CompoundId { get; }

        string IdFieldName { get; }

        double? NeutralMass { get; }

        string Description { get; }

        string Formula { get; }

        string URL { get; }

        TimeSpan? TheoreticalRetentionTime { get; }

        IIsotopeDistribution TheoreticalIsotopeDistribution { get; }

        IList<IStructuredAtomModel> Atoms { get; }

        IList<IStructuredBondModel> Bonds { get; }

        IList<IStructuredGroupModel> Groups { get; }

        /// <summary>
        /// Takes an adduct result because CCS depends on the ion form.
        /// PossibleCompoundIdentification looks it up by AdductName.
        /// </summary>
        double? TheoreticalCcs(IAdductSearchResult adduct);
    }
}
