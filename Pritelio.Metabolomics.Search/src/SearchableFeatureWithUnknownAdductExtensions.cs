/*
 * Recovers neutral mass: m/z times charge, minus the adduct's mass.
 */
namespace Pritelio.Metabolomics.Search {
  public static class SearchableFeatureWithUnknownAdductExtensions {
    public static double NeutralMass(this ISearchableFeature feature, ISearchAdduct adduct) {
      return feature.AdductedMz*feature.Charge - adduct.AdductMass;
    }
  }
}
