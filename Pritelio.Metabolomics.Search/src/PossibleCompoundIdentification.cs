using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    /// <summary>
    /// A database compound; its retention time and CCS values come from its additional properties.
    /// </summary>
    public class PossibleCompoundIdentification : IPossibleCompoundIdentification
    {
        public string CompoundId { get; set; }

        public string IdFieldName { get; set; }

        public double? NeutralMass { get; set; }

        public string Description { get; set; }

        public string Formula { get; set; }

        public string URL { get; set; }

        public IIsotopeDistribution TheoreticalIsotopeDistribution { get; set; }

        public IList<IStructuredAtomModel> Atoms { get; set; }

        public IList<IStructuredBondModel> Bonds { get; set; }

        public IList<IStructuredGroupModel> Groups { get; set; }

        public AdditionalProperties AdditionalProperties { get; set; }

        /// <summary>
        /// The retention time in minutes from the additional properties, null when there is none.
        /// </summary>
        public TimeSpan? TheoreticalRetentionTime
        {
            get
            {
                if (this.AdditionalProperties == null || !this.AdditionalProperties.RetentionTime.HasValue)
                    return null;

                return TimeSpan.FromMinutes(this.AdditionalProperties.RetentionTime.Value);
            }
        }

        /// <summary>
        /// The CCS stored for the adduct's name, null when there is none.
        /// </summary>
        public double? TheoreticalCcs(IAdductSearchResult adduct)
        {
            double ccs;
            if (adduct == null || this.AdditionalProperties == null || !this.AdditionalProperties.Ccs.TryGetValue(adduct.AdductName, out ccs))
                return null;

            return ccs;
        }
    }
}
