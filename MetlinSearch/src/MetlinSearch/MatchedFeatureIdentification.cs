namespace MetlinSearch
{
    using System.Collections.Generic;
    using Pritelio.Metabolomics.Search;

    /// <summary>
    /// Handles a matched feature discovered from a particular imported identification.
    /// </summary>
    internal class MatchedFeatureIdentification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MatchedFeatureIdentification"/> class.
        /// </summary>
        /// <param name="compound">The compound.</param>
        /// <param name="feature">The feature.</param>
        /// <param name="identification">The identification.</param>
        public MatchedFeatureIdentification(ISearchableAdductedCompound compound, ISearchableFeature feature, ImportedIdentification identification)
        {
            Compound = compound;
            Feature = feature;
            Identification = identification;
        }

        /// <summary>
        /// Gets the search results of the matching compound and feature, in the Metabolomics Search Database
        /// </summary>
        public IEnumerable<IAdductSearchResult> AdductSearchResults
        {
            get
            {
                // Always one result, built from the imported adduct name and mass; Mass may be
                // null when the adduct could not be parsed.
                yield return new AdductSearchResult(Feature, Identification.Adduct.Name, Identification.Adduct.Mass);
            }
        }

        /// <summary>
        /// Gets the compound of this match in the Metabolomics Search Database
        /// </summary>
        public ISearchableAdductedCompound Compound { get; private set; }

        /// <summary>
        /// Gets the feature of this match in the Metabolomics Search Database
        /// </summary>
        public ISearchableFeature Feature { get; private set; }

        /// <summary>
        /// Gets the imported identification that resulted in this particular match.
        /// </summary>
        public ImportedIdentification Identification { get; private set; }

        /// <summary>
        /// Gets the compound identifier, based on the imported identification file.
        /// </summary>
        public string CompoundId
        {
            // These getters read the imported identification each time, so they reflect whatever
            // object it currently holds.
            get { return Identification.CompoundIdentification.CompoundId; }
        }

        /// <summary>
        /// Gets the compound description, based on the imported identification file.
        /// </summary>
        public string Description
        {
            get { return Identification.CompoundIdentification.Description; }
        }

        /// <summary>
        /// Gets the compound formula, based on the imported identification file.
        /// </summary>
        public string Formula
        {
            get { return Identification.CompoundIdentification.Formula; }
        }

        /// <summary>
        /// Gets the url, based on the imported identification file.
        /// </summary>
        public string Url
        {
            get
            {
                return Identification.CompoundIdentification.URL;
            }
        }

        /// <summary>
        /// Gets the neutral monoisotopic mass of the compound, based on the imported identification file.
        /// </summary>
        public double? TheoreticalMass
        {
            get
            {
                // Neutral mass of the compound as given by the import, not recomputed from the
                // formula.
                return Identification.CompoundIdentification.NeutralMass;
            }
        }
    }
}
