using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Pritelio.Metabolomics.Search
{
    public class MassesToSearchCalculator
    {
        public IEnumerable<MassToSearch> MassesToSearch(ISearchableAdductedCompound compound,
                                                        ReadOnlyCollection<ISearchAdduct> possibleAdducts)
        {
            // With a known neutral mass, one MassToSearch covers every adducted feature, and each
            // feature keeps its own adduct name.
            if (compound.NeutralMass != null)
            {
                var mass = compound.NeutralMass.Value;
                var adductSearchResults = compound.AdductedFeatures.Select(f => new AdductSearchResult(f, f.AdductName, mass)).ToArray();
                var isotopeDistribution = compound.IsotopeDistribution;
                return new[] { new MassToSearch(mass, adductSearchResults, isotopeDistribution) };
            }
            else
            {
                // Without a neutral mass, only the first feature is searched, and First throws if
                // there are none.
                var feature = compound.AdductedFeatures.First();
                // Each adduct whose absolute charge matches the feature's unsigned charge gives its
                // own candidate neutral mass from the feature's m/z. With no matching charge the
                // result is empty. The sequence is lazy and is recomputed on each enumeration.
                return possibleAdducts.Where(a => Math.Abs(a.Charge) == feature.Charge)
                                      .Select(adduct =>
                                          {
                                              var mass = adduct.NeutralMass(feature.AdductedMz);
                                              var adductSearchResults = new[] { new AdductSearchResult(feature, adduct) };
                                              var isotopeDistribution = feature.IsotopeDistribution;
                                              return new MassToSearch(mass, adductSearchResults, isotopeDistribution);
                                          });
            }
        }
    }
}
