/*
 * Bundles an observed mass with its adduct search results and experimental isotope distribution as
 * an immutable value with value equality.
 */
using System;
using Pritelio.Metabolomics.Search;


namespace Pritelio.Metabolomics.Search
{
    public struct MassToSearch : IEquatable<MassToSearch>
    {
        readonly private double mass;
        readonly private AdductSearchResult[] adductResults;
        readonly private IIsotopeDistribution experimentalDistribution;

        public MassToSearch(double mass, AdductSearchResult[] adductResults, IIsotopeDistribution experimentalDistribution)
        {
            this.mass = mass;
            // The array reference is stored as given, so later changes to its elements show
            // through AdductResults.
            this.adductResults = adductResults;
            this.experimentalDistribution = experimentalDistribution;
        }

        public double Mass
        {
            get { return mass; }
        }

        public AdductSearchResult[] AdductResults
        {
            get { return adductResults; }
        }

        public IIsotopeDistribution ExperimentalDistribution
        {
            get { return experimentalDistribution; }
        }

        public override bool Equals(object obj)
        {
            return obj is MassToSearch && Equals((MassToSearch)obj);
        }

        public bool Equals(MassToSearch other)
        {
            // Double.Equals treats NaN as equal to NaN, unlike ==; object.Equals matches the array
            // only when it is the same instance or both are null, and compares distributions
            // through their own Equals.
            return mass.Equals(other.mass) && object.Equals(adductResults, other.adductResults) && object.Equals(experimentalDistribution, other.experimentalDistribution);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = mass.GetHashCode();
                // Unchecked lets the multiply by 397 wrap on overflow, and a null member hashes to
                // 0, in line with Equals treating two nulls as equal.
                result = (result*397) ^ (adductResults != null ? adductResults.GetHashCode() : 0);
                result = (result*397) ^ (experimentalDistribution != null ? experimentalDistribution.GetHashCode() : 0);
                return result;
            }
        }
    }
    
}
