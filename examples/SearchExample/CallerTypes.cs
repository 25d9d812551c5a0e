using System;
using System.Collections.Generic;
using System.Linq;
using Pritelio.Metabolomics.Search;

namespace SearchExample
{
    /// <summary>
    /// A singly charged adduct that adds the given mass to the molecule.
    /// </summary>
    class Adduct : ISearchAdduct
    {
        public Adduct(string name, double adductMass)
        {
            Name = name;
            AdductMass = adductMass;
        }

        public string Name { get; private set; }
        public int Charge { get { return 1; } }
        public double AdductMass { get; private set; }
        public double NeutralMass(double adductedMz) { return adductedMz * Charge - AdductMass; }
    }

    /// <summary>
    /// A measured ion at an m/z, with no fragment spectrum, isotope pattern or CCS.
    /// </summary>
    class Feature : ISearchableFeature
    {
        public Feature(double adductedMz)
        {
            AdductedMz = adductedMz;
        }

        public double AdductedMz { get; private set; }
        public int Charge { get { return 1; } }
        public string AdductName { get { return null; } }
        public IIsotopeDistribution IsotopeDistribution { get { return null; } }
        public IFragmentSpectrum FragmentSpectrum { get { return null; } }
        public object Peak { get { return this; } }
    }

    /// <summary>
    /// The searched compound: its features, neutral mass unknown.
    /// </summary>
    class Compound : ISearchableAdductedCompound
    {
        public Compound(IEnumerable<Feature> features)
        {
            AdductedFeatures = features.ToList();
        }

        public IEnumerable<ISearchableFeature> AdductedFeatures { get; private set; }
        public double? NeutralMass { get { return null; } }
        public IIsotopeDistribution IsotopeDistribution { get { return null; } }
        public TimeSpan RetentionTime { get { return TimeSpan.Zero; } }
        public bool IncludeInSearch { get { return true; } }
        public double? Ccs(ISearchableFeature feature) { return null; }
    }
}
