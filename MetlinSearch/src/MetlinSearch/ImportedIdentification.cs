namespace MetlinSearch
{
    using Pritelio.Metabolomics.Search;

    /// <summary>
    /// Handles an imported identification.
    /// </summary>
    internal class ImportedIdentification
    {
        /// <summary>
        /// Gets or sets the adduct of this imported identification.
        /// </summary>
        public ImportedAdduct Adduct { get; set; }

        /// <summary>
        /// Gets or sets the input m/z of this imported identification.
        /// </summary>
        public double InputMz { get; set; }

        /// <summary>
        /// Gets or sets the details of this imported identification.
        /// </summary>
        public IPossibleCompoundIdentification CompoundIdentification { get; set; }        

        /// <summary>
        /// Calculates the delta mass.
        /// </summary>
        /// <param name="feature">Feature to use for the calculation</param>
        /// <returns>The delta mass, which is the difference between the theoretical and actual masses</returns>
        public double DeltaMass(ISearchableFeature feature)
        {
            // Positive when the imported m/z is above the feature's adducted m/z.
            var mzDiff = InputMz - feature.AdductedMz;
            // Scaled by charge to a neutral-mass difference, e.g. an m/z gap of 0.002 at charge 2
            // gives 0.004.
            return mzDiff * feature.Charge;
        }
    }
}
