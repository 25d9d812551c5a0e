/*
 * Pairs a searchable feature with an adduct name and the neutral mass computed from the feature's
 * adducted m/z; fragment and MS/MS matches are attached later through settable properties. Clone
 * is only allowed before either is attached.
 */
using Pritelio.Darlington.Interfaces;
using Pritelio.Metabolomics.Search;
using System;
using System.Collections.Generic;

namespace Pritelio.Metabolomics.Search
{
    public class AdductSearchResult : IAdductSearchResult, ICloneable
    {
        /// <summary>
        /// The neutral mass is computed once here from the feature's AdductedMz and stored; it is
        /// not recalculated if the feature changes.
        /// </summary>
        public AdductSearchResult(ISearchableFeature feature, ISearchAdduct adduct)
            : this(feature, adduct.Name, adduct.NeutralMass(feature.AdductedMz))
        {
        }
        public AdductSearchResult(ISearchableFeature feature, string adductName, double? neutralMass)
        {
            this.Feature = feature;
            this.MeasuredNeutralMass = neutralMass;
            this.AdductName = adductName;
        }

        public ISearchableFeature Feature { get; private set; }
        public double? MeasuredNeutralMass { get; private set; }
        public string AdductName { get; private set; }
        public IEnumerable<IMatchedFragment> MatchedFragments { get; set; }
        public IEnumerable<IMsmsFragmentMatch> MatchedMsms { get; set; }
        /// <summary>
        /// Throws once either match collection is non-null, even if it is empty; otherwise copies
        /// the feature reference, name and mass into a new result.
        /// </summary>
        public AdductSearchResult Clone()
        {
            if (this.MatchedFragments != null || this.MatchedMsms != null)
                throw new InvalidOperationException(
                    "Cannot clone adduct search result after fragment search results have been assigned");

            return new AdductSearchResult(this.Feature, this.AdductName, this.MeasuredNeutralMass);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
