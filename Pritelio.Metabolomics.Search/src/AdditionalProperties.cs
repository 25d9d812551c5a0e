/*
 * Stores extra per-compound data (a retention time and Ccs values keyed by adduct name) by
 * compound id, plus flags recording which optional columns the input had. ForCompound returns the
 * stored entry, or a fresh empty AdditionalProperties when the id is absent, so a lookup of an
 * unknown id does not throw. CreateBlank gives an instance with no entries and all three flags
 * false.
 */
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    public class CompoundAdditionalProperties
    {
        private readonly IDictionary<string, AdditionalProperties> additionalProperties;

        public CompoundAdditionalProperties(IDictionary<string, AdditionalProperties> additionalProperties,
                                            bool hasRetentionTimeColumn,
                                            bool hasCcsColumn,
                                            bool hasAdductColumn)
        {
            this.additionalProperties = additionalProperties;
            this.hasRetentionTimeColumn = hasRetentionTimeColumn;
            this.hasCcsColumn = hasCcsColumn;
            this.hasAdductColumn = hasAdductColumn;
        }

        /// <summary>
        /// A miss builds a new empty instance each call and does not store it, so values set on the
        /// returned object are lost for later lookups of the same id.
        /// </summary>
        public AdditionalProperties ForCompound(string compoundId)
        {
            if (!this.additionalProperties.ContainsKey(compoundId))
                return new AdditionalProperties();

            return this.additionalProperties[compoundId];
        }
        private readonly bool hasRetentionTimeColumn;
        public bool HasRetentionTimeColumn
        {
            get { return this.hasRetentionTimeColumn; }
        }
        private readonly bool hasCcsColumn;
        public bool HasCcsColumn
        {
            get { return this.hasCcsColumn; }
        }
        private readonly bool hasAdductColumn;
        public bool HasAdductColumn
        {
            get { return this.hasAdductColumn; }
        }

        public static CompoundAdditionalProperties CreateBlank()
        {
            return new CompoundAdditionalProperties(new Dictionary<string, AdditionalProperties>(),
                false, false, false);
        }
    }
    public class AdditionalProperties
    {
        private readonly IDictionary<string, double> ccsLookup = new Dictionary<string, double>();
        public void AddCcs(string adductName, double ccsValue)
        {
            // Indexer assignment means a repeated adduct name overwrites the earlier value instead
            // of throwing.
            this.ccsLookup[adductName] = ccsValue;
        }
        public double? RetentionTime { get; set; }
        /// <summary>
        /// Returns the live backing dictionary, so callers that change it change this object's Ccs
        /// values.
        /// </summary>
        public IDictionary<string, double> Ccs
        {
            get { return this.ccsLookup; }
        }
    }
}
